using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    public partial class CheckInPage : ContentPage
    {
    }
}
