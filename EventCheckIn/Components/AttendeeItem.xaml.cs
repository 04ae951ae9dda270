/*
 * Code-behind for a reusable Xamarin.Forms view whose layout is declared in XAML.
 */
using EventCheckIn.ViewModels.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendeeItem : ContentView
    {
        public AttendeeItem()
        {
            // Without this call, the children declared in XAML are never created.
            InitializeComponent();
        }
    }
}
