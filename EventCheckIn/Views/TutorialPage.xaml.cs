/*
 * Tutorial page that locks portrait orientation off Android and sends hardware back presses to its
 * view model.
 */
using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialPage : ContentPage
    {
        public TutorialPage()
        {
            InitializeComponent();

            // Lowercasing makes the platform check case-insensitive.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            (BindingContext as TutorialViewModel).BackButtonCommand.Execute(null);
            // True marks the press handled, so default back navigation is skipped.
            return true;
        }
    }
}
