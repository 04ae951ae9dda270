/*
 * Shows a modal popup over a tinted, partly see-through backdrop, saying that an attendee ID is
 * already taken.
 */
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DublicateAttendeePopup : PopupPage
    {
        public DublicateAttendeePopup()
        {
            InitializeComponent();
            // Components run from 0 to 1, so an alpha of 0.75 leaves the page beneath partly
            // visible.
            BackgroundColor = Color.FromRgba(0.62, 0.09, 0.26, 0.75);
            Description.Text = "Sorry, this Attendee ID is taken";
            // Only Android skips the portrait lock. Every other platform name takes it.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }
    }
}
