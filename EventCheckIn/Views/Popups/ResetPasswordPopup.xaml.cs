/*
 * Shows a popup page saying a password-reset email was sent, with text from localized resources,
 * and locks the screen to portrait on every platform except Android.
 */
using Plugin.DeviceOrientation;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordPopup : PopupPage
    {
        public ResetPasswordPopup()
        {
            InitializeComponent();
            // Description comes from the XAML, so this must follow InitializeComponent.
            Description.Text = AppResources.ResetPasswordPopup_AnEmailHasBeenSentWithALinkToResetYourPassword;

            //Don't show this popup in landscape
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                // Android is skipped because the platform name is lowercased and compared with
                // "android".
                CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }
    }
}
