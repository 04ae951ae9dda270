/*
 * Backs a password-reset screen. The reset command first checks connectivity, then checks the
 * bound Email and sends it to the auth API service, showing a popup for each outcome. Cancel pops
 * the navigation stack, while the back-button command switches to the Auth page without the
 * master-detail layout.
 */
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.Views.Popups;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels
{
    class ForgotPasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once in the constructor and used only by the reset flow.
        /// </summary>
        private readonly IAuthApiService _authApiService;

        /// <summary>
        /// These getters are expression-bodied, so each read builds a new Command instance.
        /// </summary>
        public ICommand CancelCommand => new Command(OnCancelClicked);
        public ICommand ResetPasswordCommand => new Command(async () => await OnResetPasswordClicked());
        public ICommand BackButtonCommand => new Command(BackButtonPopups);

        public void BackButtonPopups()
        { 
            NavigationService.SetPageWithoutMasterDetail(Constants.PageConstants.Pages.Auth, null);
        }

        public string Email { get; set; }

        public ForgotPasswordViewModel()
        {
            _authApiService = DependencyLocator.Resolve<IAuthApiService>();
        }

        private async Task OnResetPasswordClicked()
        {
            // The connectivity check comes first, so when offline neither the email check nor the
            // API call runs.
            if (!Helpers.ConnectivityHelper.Current.IsConnected)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoWifiConnectionPopup(), true);
                return;
            }
            if (!string.IsNullOrWhiteSpace(Email))
            {
                // Trim(' ') removes only space characters, so leading or trailing tabs or newlines
                // stay in the address that is sent.
                var status = await _authApiService.ResetPassword(Email.Trim(' '));
                // Any status other than 200 OK, such as 404 or 500, leads to the "email not
                // correct" popup.
                if (status == HttpStatusCode.OK)
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ResetPasswordPopup(), true);
                }
                else
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new EmailIsEmptyPopup(AppResources.EmailIsEmptyPopup_EmailIsNotCorrect), true);
                }
            }
            else
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new EmailIsEmptyPopup(AppResources.EmailIsEmptyPopup_EmailFieldCannotBeEmpty), true);
            }
        }

        /// <summary>
        /// This is async void because the Command action returns nothing, so the caller cannot
        /// await the pop.
        /// </summary>
        private async void OnCancelClicked(object obj)
        {
            await NavigationService.PopAsync();
        }
    }
}
