/*
 * Tests sign-in through AuthPage's view model and checks both sides: what the app stores in the
 * local database and what the server state held by AppFixture records. Network loss is simulated
 * with Xamarin.Essentials Connectivity and always restored in finally blocks, so later tests run
 * online. The session check and log out read AppFixture.State.Sessions under its Sync lock.
 */
using System.Linq;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Models.Repositories;
using EventCheckIn.Models;
using EventCheckIn.Services.Rest;
using EventCheckIn.ViewModels;
using EventCheckIn.ViewModels.Popups;
using EventCheckIn.Views;
using EventCheckIn.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace EventCheckIn.Tests
{
    /// <summary>
    /// Sign-in, the session check at start, forgot password and log out, against the API stand-in.
    /// </summary>
    [Collection("App")]
    public class SignInTests
    {
        private readonly AppFixture _app;

        public SignInTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Offline is NetworkAccess.None with no profiles; online is Internet over WiFi.
        /// </summary>
        private static void SetNetwork(bool on) =>
            Connectivity.SetNetworkAccess(on ? NetworkAccess.Internet : NetworkAccess.None, on ? new[] { ConnectionProfile.WiFi } : new ConnectionProfile[0]);

        [Fact]
        public void RightCredentialsStoreTheSessionAndOpenHostEvents()
        {
            // The login is padded with spaces, and the stored email below has none, so the input
            // is trimmed.
            _app.SignIn(_app.ShowSignIn(), " owner@example.test ", "Passw0rd!");
            _app.WaitFor<HostEventsPage>();

            using (var context = new ApplicationContext())
            {
                Assert.Equal("owner@example.test", context.UsersProp.Single(u => u.Id == 1).Email);
                // The auth key kept locally must match a live session on the server.
                var key = context.LocalCookiesProp.Single(c => c.Name == "AUTH_KEY").Value;
                lock (_app.State.Sync)
                {
                    Assert.Contains(_app.State.Sessions, s => s.AuthKey == key);
                }
            }
        }

        [Fact]
        public void WrongOrMissingCredentialsShowTheValidationError()
        {
            var vm = _app.ShowSignIn();
            // An empty login, a login that is not an email and a wrong password must each keep the
            // user on AuthPage with the validation error shown.
            foreach (var (login, password) in new[] { ("", "x"), ("not-an-email", "x"), ("owner@example.test", "wrong") })
            {
                // The flag is reset before each try, so the wait cannot pass on the previous
                // attempt's error.
                UiThread.Invoke(() => vm.IsValidationError = false);
                _app.SignIn(vm, login, password);
                AppFixture.WaitUntil(() => vm.IsValidationError && !vm.IsLoad);
                Assert.IsType<AuthPage>(UiThread.Invoke(() => HeadlessForms.CurrentPage));
            }
        }

        [Fact]
        public void OfflineSignInShowsNoConnection()
        {
            var vm = _app.ShowSignIn();
            SetNetwork(false);
            try
            {
                _app.SignIn(vm, "owner@example.test", "Passw0rd!");
                _app.WaitFor<NoWifiConnectionPopup>();
            }
            finally
            {
                SetNetwork(true);
            }
        }

        [Fact]
        public void TheSessionCheckFollowsTheServer()
        {
            _app.SignIn(_app.ShowSignIn(), "owner@example.test", "Passw0rd!");
            _app.WaitFor<HostEventsPage>();

            // With the session still on the server, the check leaves the user on HostEventsPage.
            UiThread.Run(() => App.Current.ValidateAuthTokenAsync());
            _app.WaitFor<HostEventsPage>();

            lock (_app.State.Sync)
            {
                // Clearing the server's sessions makes the stored key unknown, so the next check
                // returns to AuthPage.
                _app.State.Sessions.Clear();
            }
            UiThread.Run(() => App.Current.ValidateAuthTokenAsync());
            _app.WaitFor<AuthPage>();
        }

        [Fact]
        public void SevenLogoTapsShowTheEnvironmentPicker()
        {
            var vm = _app.ShowSignIn();
            UiThread.Invoke(() =>
            {
                // Seven taps are what reveals the environment list.
                for (var i = 0; i < 7; i++)
                    vm.LogoTappedCommand.Execute(null);
                Assert.True(vm.IsEnvironmentsVisible);
                vm.SelectedEnvironment = EnvironmentConfig.Test;
            });
            try
            {
                Assert.Same(EnvironmentConfig.Test, EnvironmentConfig.Current);
            }
            finally
            {
                // Restores Production even if the assert fails, so later tests use the usual
                // environment.
                EnvironmentConfig.Current = EnvironmentConfig.Production;
            }
        }

        [Fact]
        public void ForgotPasswordAsksTheServer()
        {
            var signIn = _app.ShowSignIn();
            UiThread.Invoke(() => signIn.ForgotPasswordClickCommand.Execute(null));
            var vm = _app.WaitFor<ForgotPasswordPage>().BindingContext;
            // BindingContext is typed as object, so the command and Email are reached by
            // reflection.
            var reset = (System.Windows.Input.ICommand)vm.GetType().GetProperty("ResetPasswordCommand").GetValue(vm);

            UiThread.Invoke(() => reset.Execute(null));
            // With no email entered, the command shows EmailIsEmptyPopup.
            _app.WaitFor<EmailIsEmptyPopup>();

            UiThread.Invoke(() => { vm.GetType().GetProperty("Email").SetValue(vm, "manager@example.test"); reset.Execute(null); });
            _app.WaitFor<ResetPasswordPopup>();
            lock (_app.State.Sync)
            {
                // The server must have recorded a reset request for the entered email.
                Assert.Contains("manager@example.test", _app.State.PasswordResetRequests);
            }

            SetNetwork(false);
            try
            {
                // Email is still set from the step before, so only the lost network stops this
                // request.
                UiThread.Invoke(() => reset.Execute(null));
                _app.WaitFor<NoWifiConnectionPopup>();
            }
            finally
            {
                SetNetwork(true);
            }
        }

        [Fact]
        public void LogOutEndsTheSessionAndClearsTheDevice()
        {
            // Opening an event first gives log out a stored user, org and cookie to clear.
            _app.OpenEvent("owner@example.test", "Spring 10K");
            UiThread.Invoke(() => App.CurrentMenuViewModel.GoToMySettingsCommand.Execute(null));
            var settings = (MySettingsViewModel)_app.WaitFor<MySettingsPage>().BindingContext;
            UiThread.Invoke(() => settings.CommandLogOut.Execute(null));
            var popup = _app.WaitFor<LogoutPopup>();
            UiThread.Invoke(() => ((LogOutPopupViewModel)popup.BindingContext).OkCommand.Execute(null));
            _app.WaitFor<AuthPage>();

            using (var context = new ApplicationContext())
            {
                Assert.Empty(context.LocalCookiesProp);
                Assert.Empty(context.UsersProp);
                Assert.Empty(context.OrgsProp);
            }
            lock (_app.State.Sync)
            {
                // Only the sessions of user 1 must be gone.
                Assert.Empty(_app.State.Sessions.Where(s => s.UserId == 1));
            }
        }
    }
}
