/*
 * Hands the page's scroll view to its view model, locks portrait orientation on non-Android
 * platforms, and routes the hardware back button to the view model's back command.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WaiverPage : ContentPage
    {
        public WaiverPage()
        {
            // The Scroll field is set here, so the view model hand-off must come after this call.
            InitializeComponent();

            (this.BindingContext as EventCheckIn.ViewModels.WaiverViewModel).ScrollView = Scroll;
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);

            }
        }
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            (this.BindingContext as EventCheckIn.ViewModels.WaiverViewModel).BackButtonCommand.Execute(null);
            // Returning true marks the press as handled, so the page is not popped by default.
            return true;
        }

    }
}
