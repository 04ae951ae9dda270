/*
 * Settings page code-behind that locks portrait orientation except on Android, widens the
 * device-name field to match its frame, sends the back button to the view model's command and
 * focuses the field on tap.
 */
using System;
using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MySettingsPage : ContentPage
    {
        public MySettingsPage()
        {
            InitializeComponent();

            if (!Device.RuntimePlatform.ToLower().Equals("android"))
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only grows the field; one already wider keeps its size.
            if (DeviceName.Width < FrameNoShadow.Width)
            {
                DeviceName.WidthRequest = FrameNoShadow.Width;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            (BindingContext as MySettingsViewModel).BackButtonCommand.Execute(null);

            // True consumes the press, leaving navigation to BackButtonCommand.
            return true;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {

        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // An already focused field is left alone.
            if (DeviceName.IsFocused) return;
            DeviceName.Focus();
        }
    }
}
