/*
 * Checks the start as Android runs it and the jobs MainActivity does for the toolbar, the Up
 * button, permission results and navigation. Tests call the activity's overrides directly on the
 * UI thread and observe the results through AppFixture's record of shown pages, MessagingCenter
 * messages and PermissionsHandler.ResultForwarded.
 */
using System.Linq;
using Android.Content.PM;
using Android.Views;
using EventCheckIn.Constants;
using EventCheckIn.CustomElements;
using EventCheckIn.Services;
using EventCheckIn.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ZXing.Net.Mobile.Android;

namespace EventCheckIn.Tests
{
    /// <summary>
    /// The start as Android runs it, and MainActivity's own jobs.
    /// </summary>
    [Collection("App")]
    public class StartTests
    {
        private readonly AppFixture _app;

        public StartTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void WithoutAStoredSessionTheSplashLeadsToSignIn()
        {
            _app.WaitFor<AuthPage>();
            lock (_app.Shown)
            {
                // NavigationPage wrappers are skipped, so the first two real pages must be the
                // splash page, then sign-in.
                Assert.Equal(new[] { "SplashPage", "AuthPage" }, _app.Shown.Where(name => name != "NavigationPage").Take(2));
            }
        }

        [Fact]
        public void TheUpButtonRunsThePublishedBackAction()
        {
            var home = new Android.Views.MenuItem(Android.Resource.Id.Home);
            var ran = 0;

            UiThread.Invoke(() =>
            {
                // Publishing a null page leaves Up with no back action to run, as the next assert
                // checks.
                MessagingCenter.Send<object, OverrideBackButtonPage>(this, "GetPage", null);
                _app.Activity.OnOptionsItemSelected(home);
                Assert.Equal(0, ran);

                // Creating the page is enough for Up to run its action, with no message sent here.
                var page = new OverrideBackButtonPage { CustomBackButtonAction = () => ran++ };
                // Up returns false once the page's own back action has run.
                Assert.False(_app.Activity.OnOptionsItemSelected(home));
            });

            Assert.Equal(1, ran);
        }

        [Fact]
        public void ReloadToolbarAttachesTheToolbar()
        {
            UiThread.Invoke(() =>
            {
                // The action bar is cleared first, so the assert shows that ReloadToolbar attached
                // it again.
                _app.Activity.SetSupportActionBar(null);
                MessagingCenter.Send<object, bool>(this, "ReloadToolbar", true);
                Assert.NotNull(_app.Activity.SupportActionBar);
            });
        }

        [Fact]
        public void AGrantedOrDeniedCameraPermissionReachesTheScanner()
        {
            var forwarded = 0;
            void Count(int code, string[] permissions, Permission[] results) => forwarded++;
            PermissionsHandler.ResultForwarded += Count;
            try
            {
                var camera = new[] { Android.Manifest.Permission.Camera };
                UiThread.Invoke(() =>
                {
                    // Empty results are not forwarded; a denied and a granted camera result are
                    // each forwarded once, so the count ends at 2.
                    _app.Activity.OnRequestPermissionsResult(1, new string[0], new Permission[0]);
                    Assert.Equal(0, forwarded);
                    _app.Activity.OnRequestPermissionsResult(1, camera, new[] { Permission.Denied });
                    Assert.Equal(1, forwarded);
                    _app.Activity.OnRequestPermissionsResult(1, camera, new[] { Permission.Granted });
                });
                Assert.Equal(2, forwarded);
            }
            finally
            {
                // The handler is static, so it is removed even on failure to keep it from counting
                // in other tests.
                PermissionsHandler.ResultForwarded -= Count;
            }
        }

        [Fact]
        public void ARootPagePushWithoutTheMenuStillTakesPushesAndPops()
        {
            _app.ShowSignIn();
            UiThread.Run(async () =>
            {
                // RootPage mode replaces the stack with sign-in without the menu; the normal push
                // after it, and the pop below, must still work.
                await App.NavigationService.PushAsync(new NavigationPushInfo { To = PageConstants.Pages.Auth, Mode = NavigationMode.RootPage });
                await App.NavigationService.PushAsync(new NavigationPushInfo { To = PageConstants.Pages.ForgotPassword, Mode = NavigationMode.Normal });
            });
            _app.WaitFor<ForgotPasswordPage>();
            UiThread.Run(() => App.NavigationService.PopAsync());
            _app.WaitFor<AuthPage>();
        }
    }
}
