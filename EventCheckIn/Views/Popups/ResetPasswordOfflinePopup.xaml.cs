/*
 * Code-behind for a ContentPage, not a PopupPage, that only loads its compiled XAML layout and
 * sets no orientation lock.
 */
using EventCheckIn.ViewModels.Popups;
using Plugin.DeviceOrientation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordOfflinePopup : ContentPage
    {
        public ResetPasswordOfflinePopup()
        {
            InitializeComponent();
        }
    }
}
