/*
 * Drives sign-in. It checks connectivity and input, validates the login as an email address and
 * calls the auth service. On success it stores the returned user in static fields on
 * AuthApiService and reconciles it with the users in the local database before opening the host
 * events page. A static flag blocks a second login while one is running. The environment picker
 * lists Production and Test, writes the choice to EnvironmentConfig.Current, and is shown or
 * hidden by repeated logo taps.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models;
using EventCheckIn.Helpers;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Rest;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.Views.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;
using EventCheckIn.Models;
using EventCheckIn.Services;

namespace EventCheckIn.ViewModels
{
    public class AuthViewModel : BaseViewModel
    {
        private readonly IAuthApiService _authApiService;
        private readonly IUserRepository _userRepository;

        /// <summary>
        /// EyeOpen and EyeClose are fixed glyph strings. EyeIco holds one of them, and
        /// ShowOrHightPassword swaps between them.
        /// </summary>
        public string EyeOpen
        {
            get
            {
                return "\uF06E";
            }
        }

        public string EyeClose
        {
            get
            {
                return "\uF070";
            }
        }

        public ICommand LoginCommand => new Command(async () => await OnLoginClicked());

        public ICommand ForgotPasswordClickCommand => new Command(OnForgotPasswordClicked);

        public ICommand ShowOrHightPasswordCommand => new Command(ShowOrHightPassword);
        /// <summary>
        /// Counts logo taps and flips IsEnvironmentsVisible on every seventh one. Taps 1 to 6 do
        /// nothing, tap 7 toggles and resets the count, and tap 14 toggles back.
        /// </summary>
        public ICommand LogoTappedCommand => new Command(() =>
        {
            _logoTappedCount++;
            if (_logoTappedCount == 7)
            {
                _logoTappedCount = 0;
                IsEnvironmentsVisible = !IsEnvironmentsVisible;
            }
        });

        /// <summary>
        /// Keeps the icon and the hidden state in step. A hidden password shows EyeOpen and a
        /// visible one shows EyeClose, matching the constructor's start of EyeOpen with
        /// IsHidePassword true.
        /// </summary>
        private void ShowOrHightPassword()
        {
            if (IsHidePassword)
            {
                EyeIco = EyeClose;
                IsHidePassword = false;
            }
            else
            {
                EyeIco = EyeOpen;
                IsHidePassword = true;
            }
        }

        /// <summary>
        /// Login and Password are plain auto-properties without change notification. Bindings write
        /// into them and OnLoginClicked reads them, but setting them from code does not update the
        /// view.
        /// </summary>
        public string Login { get; set; }
        public string Password { get; set; }

        private string _eyeIco;

        public string EyeIco
        {
            get => _eyeIco;
            set => SetProperty(ref _eyeIco, value);
        }

        private bool _isHidePassword = true;

        public bool IsHidePassword
        {
            get => _isHidePassword;
            set => SetProperty(ref _isHidePassword, value);
        }
        private bool _isValidationError;

        public bool IsValidationError
        {
            get => _isValidationError;
            set => SetProperty(ref _isValidationError, value);
        }

        private int _logoTappedCount;

        private bool _isEnvironmentsVisible;
        public bool IsEnvironmentsVisible
        {
            get => _isEnvironmentsVisible;
            set => SetProperty(ref _isEnvironmentsVisible, value);
        }

        private EnvironmentConfig _selectedEnvironment;
        /// <summary>
        /// Also updates the process-wide EnvironmentConfig.Current, but only when it differs, so
        /// the constructor's assignment of Current back to itself changes nothing there.
        /// </summary>
        public EnvironmentConfig SelectedEnvironment
        {
            get => _selectedEnvironment;
            set
            {
                SetProperty(ref _selectedEnvironment, value);
                if (EnvironmentConfig.Current != value)
                    EnvironmentConfig.Current = value;
            }
        }

        private List<EnvironmentConfig> _environments;
        public List<EnvironmentConfig> Environments
        {
            get => _environments;
            set => SetProperty(ref _environments, value);
        }

        public AuthViewModel()
        {
            _authApiService = DependencyLocator.Resolve<IAuthApiService>();
            _userRepository = DependencyLocator.Resolve<IUserRepository>();
            EyeIco = EyeOpen;
            Environments = new List<EnvironmentConfig>(new[]
            {
                EnvironmentConfig.Production,
                EnvironmentConfig.Test
            });
            SelectedEnvironment = EnvironmentConfig.Current;
            // A non-production start shows the picker at once; on Production it appears only after
            // seven logo taps.
            IsEnvironmentsVisible = SelectedEnvironment != EnvironmentConfig.Production; //for debug
        }




        /// <summary>
        /// Static, so the guard covers every AuthViewModel instance. Each early return and the
        /// normal end reset it to false so another login can run.
        /// </summary>
        private static bool isLoginClicked = false;
        private async Task OnLoginClicked()
        {
            if (isLoginClicked == false)
            {
                isLoginClicked = true;
                if (!ConnectivityHelper.Current.IsConnected)
                {
                    await PopupNavigation.Instance.PushAsync(new NoWifiConnectionPopup());
                    isLoginClicked = false;
                    return;
                }
                if (string.IsNullOrWhiteSpace(Login) || string.IsNullOrWhiteSpace(Password))
                {
                    IsValidationError = true;
                    isLoginClicked = false;
                    return;
                }
                if (ValidateEmail())
                {
                    IsLoad = true;
                    IsValidationError = false;
                    // The login is trimmed for the request, while the password is sent as typed.
                    var result = await _authApiService.LoginAsyncSpecial(Login.Trim(), Password);
                    if (result != null)
                    {
                        // CurrentUser and UserId are static fields, so they hold the signed-in
                        // user for code outside this view model.
                        AuthApiService.CurrentUser = result;
                        AuthApiService.UserId = AuthApiService.CurrentUser.Id;
                        using (var context = new ApplicationContext())
                        {
                            var userLocal = await _userRepository.GetAsync(AuthApiService.CurrentUser.Id, context);

                            // With no local record for this id, a User row is created with
                            // IsFirstLaunch true, App.IsFirstLogIn is set, and the email becomes
                            // the device name.
                            if (userLocal == null)
                            {
                                App.IsFirstLogIn = true;

                                await _userRepository.CreateAsync(new User
                                {
                                    Active = AuthApiService.CurrentUser.Active,
                                    AuthProvider = AuthApiService.CurrentUser.AuthProvider,
                                    DateOfBirth = AuthApiService.CurrentUser.DateOfBirth,
                                    Email = AuthApiService.CurrentUser.Email,
                                    ErrorMessage = AuthApiService.CurrentUser.ErrorMessage,
                                    FirstName = AuthApiService.CurrentUser.FirstName,
                                    Gender = AuthApiService.CurrentUser.Gender,
                                    Id = AuthApiService.CurrentUser.Id,
                                    IsFirstLaunch = true,
                                    LastName = AuthApiService.CurrentUser.LastName,
                                    Metadata = AuthApiService.CurrentUser.Metadata,
                                    PhoneNumber = AuthApiService.CurrentUser.PhoneNumber,
                                    WalletId = AuthApiService.CurrentUser.WalletId
                                });
                                App.DeviceName = AuthApiService.CurrentUser.Email;
                            }
                            else
                            {
                                // GetAsync returned a record whose Id differs from the signed-in
                                // id, so all local users are searched. If none match, the loaded
                                // record's fields, Id included, are overwritten with the signed-in
                                // user's values.
                                if (AuthApiService.UserId != userLocal.Id)
                                {
                                    var allUsers = await _userRepository.GetAllItemsAsync(context);
                                    if (!allUsers.Any(x => x.Id == AuthApiService.UserId))
                                    {
                                        App.IsFirstLogIn = true;

                                        userLocal.Active = AuthApiService.CurrentUser.Active;
                                        userLocal.AuthProvider = AuthApiService.CurrentUser.AuthProvider;
                                        userLocal.DateOfBirth = AuthApiService.CurrentUser.DateOfBirth;
                                        userLocal.Email = AuthApiService.CurrentUser.Email;
                                        userLocal.ErrorMessage = AuthApiService.CurrentUser.ErrorMessage;
                                        userLocal.FirstName = AuthApiService.CurrentUser.FirstName;
                                        userLocal.Gender = AuthApiService.CurrentUser.Gender;
                                        userLocal.Id = AuthApiService.CurrentUser.Id;
                                        userLocal.LastName = AuthApiService.CurrentUser.LastName;
                                        userLocal.Metadata = AuthApiService.CurrentUser.Metadata;
                                        userLocal.PhoneNumber = AuthApiService.CurrentUser.PhoneNumber;
                                        userLocal.WalletId = AuthApiService.CurrentUser.WalletId;
                                    }
                                    else
                                    {
                                        // A matching stored user supplies the first-launch flag
                                        // and the device name, and an empty DeviceName falls back
                                        // to that user's Email.
                                        var findUser = allUsers.FirstOrDefault(x => x.Id == AuthApiService.CurrentUser.Id);
                                        App.IsFirstLogIn = findUser.IsFirstLaunch;
                                        App.DeviceName = string.IsNullOrEmpty(findUser.DeviceName) ? findUser.Email : findUser.DeviceName;
                                    }
                                }
                                else
                                {
                                    App.IsFirstLogIn = userLocal.IsFirstLaunch;
                                    App.DeviceName = string.IsNullOrEmpty(userLocal.DeviceName) ? userLocal.Email : userLocal.DeviceName;
                                }

                            }
                        }

                        App.NavigationService.SetPageWithoutMasterDetail(Constants.PageConstants.Pages.HostEvents);
                    }
                    else
                    {
                        // A null result is the only failure checked here. It is tracked and shown
                        // as the same validation error used for bad input.
                        App.TrackEvent("AUTHResultIsNull");
                        IsValidationError = true;
                    }
                    IsLoad = false;
                }
                else
                {
                    App.TrackEvent("AUTHInvalidEmail");
                    IsValidationError = true;
                    IsLoad = false;
                }
                isLoginClicked = false;
            }

        }

        private bool ValidateEmail()
        {
            string patternStrict = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
            return Regex.IsMatch(Login.Trim(), patternStrict, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Declared async void because it is passed to Command as a void handler, so exceptions
        /// raised after the await are not returned to the command.
        /// </summary>
        private async void OnForgotPasswordClicked()
        {
            await NavigationService.PushAsync(new NavigationPushInfo
            {
                From = PageConstants.Pages.None,
                To = PageConstants.Pages.ForgotPassword,
                Mode = NavigationMode.Normal
            });
        }
    }
}
