/*
 * Code-behind for the attendee ID entry page, which expects its BindingContext to be an
 * AttendeeIdViewModel. It enables the view model's button while the entry holds text and passes
 * hardware back presses to the view model's back command, then sends a "ReloadCamera" message. It
 * also turns the torch off on each disappearance. App-wide flags App.IsStart and App.IsInvalidQR
 * are cleared at set points in the page's appear and disappear cycle.
 */
using System;
using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendeeIdPage : ContentPage
    {
        private int disappearingCount;
        private bool isFirstAppearing = true;
        public AttendeeIdPage()
        {
            InitializeComponent();

            // The platform name is lowercased before comparing, so portrait is locked on every
            // platform except Android.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }


        public void TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var context = BindingContext as AttendeeIdViewModel;

            // Null or empty text disables the button; any character, even a space, enables it.
            if (String.IsNullOrEmpty(e.NewTextValue))
            {
                context.IsActiveButton = false;
            }
            else
            {
                context.IsActiveButton = true;
            }
        }



        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            var viewModel = BindingContext as AttendeeIdViewModel;
            viewModel.BackButtonCommand.Execute(null);
            MessagingCenter.Send<AttendeeIdViewModel>(viewModel, "ReloadCamera");
           
            // Returning true marks the press as handled, so the page itself does not navigate
            // back; leaving is left to the back command.
            return true;
        }

        protected override void OnDisappearing()
        {
           
            base.OnDisappearing();

            var viewModel = BindingContext as AttendeeIdViewModel;
            // The torch is switched off on every disappearance, not only the first.
            viewModel.IsTorch = false;

            // disappearingCount counts how often the page has disappeared, so App.IsStart is cleared only on the
            // second disappearance and never again for this page instance.
            if (disappearingCount == 1)
            {
                App.IsStart = false;
            }
            this.disappearingCount++;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (App.IsStart == true)
                return;
            // isFirstAppearing lets App.IsInvalidQR be reset at most once per page, and only while App.IsStart
            // is false.
            if (isFirstAppearing != true)
                return;
            isFirstAppearing = false;
            App.IsInvalidQR = false;
        }
    }
}
