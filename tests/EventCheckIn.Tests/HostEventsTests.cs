using System;
using System.Linq;
using System.Threading;
using EventCheckIn.Constants;
using EventCheckIn.ViewModels;
using EventCheckIn.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace EventCheckIn.Tests
{
    /// <summary>
    /// After sign-in: the user's organisations and the chosen one's events, from the API stand-in.
    /// </summary>
    [Collection("App")]
    public class HostEventsTests
    {
        private readonly AppFixture _app;

        public HostEventsTests(AppFixture app)
        {
            _app = app;
        }

        private static void WaitUntil(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(20);
            while (!UiThread.Invoke(condition))
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                Thread.Sleep(50);
            }
        }

        [Fact]
        public void OrganisationsAndEventsAreListedAndSearched()
        {
            UiThread.Run(async () =>
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAllAsync();
                App.NavigationService.SetPageWithoutMasterDetail(PageConstants.Pages.Auth);
            });
            var auth = (AuthViewModel)_app.WaitFor<AuthPage>().BindingContext;
            UiThread.Invoke(() =>
            {
                auth.Login = "owner@example.test";
                auth.Password = "Passw0rd!";
                auth.LoginCommand.Execute(null);
            });
            var vm = (HostEventsViewModel)_app.WaitFor<HostEventsPage>().BindingContext;

            WaitUntil(() => vm.Organizations.Count == 2 && vm.Events.Count > 2);
            Assert.Contains(vm.Events, e => e.Name == "Spring 10K");
            Assert.DoesNotContain(vm.Events, e => e.Name == "Gallery Night");

            UiThread.Invoke(() =>
            {
                vm.SearchString = "spring";
                vm.SearchCommand.Execute(null);
            });
            WaitUntil(() => vm.Events.Count == 1);
            Assert.Equal("Spring 10K", UiThread.Invoke(() => vm.Events.Single().Name));
        }
    }
}
