/*
 * Shows a web view and drives the view model's loading flag: it is set when the first navigation
 * starts and cleared whenever a navigation finishes. Outside Android the page locks to portrait,
 * and the back button is handed to the view model.
 */
using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsPage : ContentPage
    {
        /// <summary>
        /// Cleared after the first navigation starts, so later navigations never set the loading
        /// flag again.
        /// </summary>
        private bool isNavigating = true;
        public TermsPage()
        {
            InitializeComponent();
            // Read after InitializeComponent so the XAML-set binding context exists.
            var viewModel = (TermsViewModel)BindingContext;

            Webushka.Navigating += (sender, e) =>
            {
                if (!isNavigating)
                {
                    return;
                }
                viewModel.IsLoad = true;
                isNavigating = false;
            };

            Webushka.Navigated += (sender, e) =>
            {
                viewModel.IsLoad = false;
            };
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            (BindingContext as TermsViewModel).BackButtonCommand.Execute(null);
            // Returning true marks the press handled, so the view model's command alone decides
            // what happens.
            return true;
        }
    }
}
