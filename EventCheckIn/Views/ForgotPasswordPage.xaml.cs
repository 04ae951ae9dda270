/*
 * Forgot-password page that hides the navigation bar, locks non-Android devices to portrait, and
 * sends the hardware back button to the bound view model's command.
 */
using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // ToLower makes the platform check case-insensitive, so Android is the one platform
            // left free to rotate.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }

        /// <summary>
        /// Expects BindingContext to be a ForgotPasswordViewModel when the back button is pressed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            (BindingContext as ForgotPasswordViewModel).BackButtonCommand.Execute(null);
            // Returning true marks the press as handled, so Xamarin.Forms does not pop the page
            // itself.
            return true;
        }
    }
}
