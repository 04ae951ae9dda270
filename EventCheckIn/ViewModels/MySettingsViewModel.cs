/*
 * Backs the settings screen: on construction it reads the signed-in user from local storage to
 * show the device name and email, and sets up four link cells that open external pages in the
 * device browser. UpdateFunc saves an edited device name back to storage and to App.DeviceName.
 * The logout command opens a popup, and the back command either pops the page or sends the menu to
 * check-in. The constructor finishes by publishing the instance through the static Current
 * property.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EventCheckIn.DAL.Models;
using EventCheckIn.Models;
using EventCheckIn.Services.Rest;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using EventCheckIn.Views.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.Views;

namespace EventCheckIn.ViewModels
{
    public class MySettingsViewModel : BaseViewModel
    {
        private string _email;
        private string _version;
        /// <summary>
        /// Web pages opened by the four link cells.
        /// </summary>
        private const string UrlContactUs = "https://company.example/faq/contact-us/";
        private const string UrlHelpCenter = "https://company.example/faq/";
        private const string UrlPrivacyPolicy = "https://company.example/privacy/";
        private const string UrlTerms = "https://company.example/terms/";
        private readonly IUserRepository _userRepository;
        private string _deviceName;
        private double _fs20_d2;

        public static MySettingsViewModel Current { get; set; }

        public SettingCellViewModel PrivacyPolicy { get; private set; }

        public SettingCellViewModel TermsAndConditions { get; private set; }

        public SettingCellViewModel HelpCenter { get; private set; }

        public SettingCellViewModel ContactUs { get; private set; }


        public string DeviceName
        {
            get => _deviceName;
            set => SetProperty(ref _deviceName, value);
        }

        public ICommand CommandLogOut
        {
            get { return new Command(async () => { await LoguotFunc(); }); }
        }

        public ICommand UpdateCommand
        {
            get { return new Command(UpdateFunc); }
        }

        public ICommand BackButtonCommand
        {
            get { return new Command(BackButtonPopups); }
        }

        /// <summary>
        /// During an event the page is popped. Otherwise the menu index is set to -10, which the
        /// setter stores without changing any highlight, so MakePushAsync's same-page check cannot
        /// skip the check-in push.
        /// </summary>
        public void BackButtonPopups()
        {
            if (App.IsNowEvent)
            {
                NavigationService.PopAsync();
            }
            else
            {
                var Menu = MenuPage.ViewModel;
                Menu.CurrentItemNumb = -10;
                Menu.GoToCheckInCommand.Execute(null);
            }
        }
        private async void UpdateFunc()
        {
            using (ApplicationContext context = new ApplicationContext())
            {
                var user = await _userRepository.GetAsync(AuthApiService.UserId, context);
                if (user == null)
                    return;
                // A blank name, or one equal to the email ignoring case, is stored as null. The
                // shown name then falls back to the email, so typing the email in another case
                // shows the stored email instead.
                user.DeviceName = string.IsNullOrEmpty(DeviceName) || string.Compare(DeviceName, user.Email, StringComparison.OrdinalIgnoreCase) == 0 ? null : DeviceName;
                App.DeviceName = DeviceName = string.IsNullOrEmpty(user.DeviceName) ? user.Email : user.DeviceName;
                // The old row with this Id is removed and saved before the user is added and saved
                // again, so the delete is written ahead of the insert.
                context.RemoveRange(context.UsersProp.Where(u => u.Id == user.Id));
                await context.SaveChangesAsync();
                await context.AddAsync(user);
                await context.SaveChangesAsync();
            }



        }

        public double Fs20_d2
        {
            get => _fs20_d2;
            // Stores half the assigned value: assigning 20 keeps 10.
            set => SetProperty(ref _fs20_d2, value / 2);
        }

        public MySettingsViewModel()
        {
            Fs20_d2 = App.Current.Fs20;
            Version = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber();
            PrivacyPolicy = new SettingCellViewModel()
            {
                Text = "Privacy Policy",
                Action = GoOnPrivacyPolicy
            };
            TermsAndConditions = new SettingCellViewModel()
            {
                Text = "Terms and Conditions",
                Action = GoOnTerm
            };
            HelpCenter = new SettingCellViewModel()
            {
                Text = "Help Center",
                Action = GoOnHelpCenter
            };
            // Unlike the other cells, this one is drawn without border or arrow and in the
            // Secondary0 resource color.
            ContactUs = new SettingCellViewModel()
            {
                Text = "Contact Us",
                IsBorder = false,
                IsArrow = false,
                Color = (Color)App.Current.Resources["Secondary0"],
                Action = GoOnContactUs
            };
            this.Title = "My Settings";
            _userRepository = DependencyLocator.Resolve<IUserRepository>();

            using (ApplicationContext context = new ApplicationContext())
            {
                // Blocks on the lookup and expects a user to exist for AuthApiService.UserId; a
                // null result throws at the next line.
                var user = _userRepository.GetAsync(AuthApiService.UserId, context).Result;
                DeviceName = string.IsNullOrEmpty(user.DeviceName) ? user.Email : user.DeviceName;
                Email = user.Email;
            }

            Current = this;
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public string Version
        {
            // Builds the shown text on each read, using the current year; the setter only stores
            // the raw version number.
            get => $"Version {_version} © {DateTime.Now.Year} Sample Company";
            set => SetProperty(ref _version, value);
        }

        private async Task LoguotFunc()
        {
            await PopupNavigation.Instance.PushAsync(new LogoutPopup(), true);
        }


        private void GoOnTerm()
        {
            Device.OpenUri(new Uri(UrlTerms));
        }

        private void GoOnPrivacyPolicy()
        {
            Device.OpenUri(new Uri(UrlPrivacyPolicy));
        }

        private void GoOnContactUs()
        {
            Device.OpenUri(new Uri(UrlContactUs));
        }

        private void GoOnHelpCenter()
        {
            Device.OpenUri(new Uri(UrlHelpCenter));
        }

    }
}
