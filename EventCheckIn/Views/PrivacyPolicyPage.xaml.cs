/*
 * Shows the privacy policy in a web view and sets the view model's loading flag only during the
 * first page load. It locks portrait orientation on platforms other than Android and sends the
 * hardware back button to the view model's command.
 */
using System;
using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    /// <summary>
    /// Страница политики конфиденциальности.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyPage
    {

        /// <summary>
        /// Проверка на первичн.ую навигацию, для избежания повторного отображения активности при открытии страницы. 
        /// </summary>
        private bool isNavigating = true;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public PrivacyPolicyPage()
        {
            InitializeComponent();
            // This cast throws if the binding context set by the markup is of another type.
            var viewModel = (PrivacyPolicyViewModel)BindingContext;

            Webushka.Navigating += (sender, e) =>
            {
                // Later navigations return here, so only the first load sets IsLoad; Navigated
                // still clears it after every load.
                if (!isNavigating) { return; }
                viewModel.IsLoad = true;
                isNavigating = false;
            };
            Webushka.Navigated += (sender, e) => { viewModel.IsLoad = false; };

            // Lowercasing makes the platform check ignore case.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            (BindingContext as PrivacyPolicyViewModel).BackButtonCommand.Execute(null);
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;
        }
    }
}
