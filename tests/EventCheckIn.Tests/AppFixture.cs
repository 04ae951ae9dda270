using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using EventCheckIn.ApiServer;
using EventCheckIn.Droid;
using EventCheckIn.ViewModels;
using EventCheckIn.ViewModels.Components;
using EventCheckIn.Views;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace EventCheckIn.Tests
{
    /// <summary>
    /// One API stand-in and one app per test run, as the app's statics are process-wide: the
    /// server listens on a free loopback port, and the app is started through MainActivity on
    /// the Android stand-in with its database in a fresh HOME.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public WebApplication Server { get; }
        public ApiState State => Server.Services.GetRequiredService<ApiState>();
        public MainActivity Activity { get; private set; }
        public List<string> Shown { get; } = new List<string>();

        public AppFixture()
        {
            var home = Path.Combine(Path.GetTempPath(), $"checkin-home-{Guid.NewGuid():N}");
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("EVENTCHECKIN_API_URL", $"http://127.0.0.1:{port}");
            Server = ApiServerApp.Create(new[] { "--urls", $"http://127.0.0.1:{port}" });
            Server.StartAsync().GetAwaiter().GetResult();

            HeadlessForms.PageAppeared += page => { lock (Shown) Shown.Add(page.GetType().Name); };
            UiThread.Invoke(() =>
            {
                Activity = new MainActivity();
                Activity.PerformCreate(null);
                PopupNavigation.Instance.Pushed += (sender, e) => { lock (Shown) Shown.Add(e.Page.GetType().Name); };
                Activity.PerformStart();
                Activity.PerformResume();
            });
        }

        /// <summary>
        /// Waits until the page on top (popups first) is of type T, and returns it.
        /// </summary>
        public T WaitFor<T>(int seconds = 20) where T : class
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                var top = UiThread.Invoke(() => (object)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? HeadlessForms.CurrentPage);
                if (top is T found)
                    return found;
                Thread.Sleep(50);
            }
            throw new TimeoutException($"{typeof(T).Name} not shown; shown: {string.Join(", ", Shown)}");
        }

        /// <summary>
        /// Closes any popup and logs out, which ends on the sign-in page.
        /// </summary>
        public AuthViewModel ShowSignIn()
        {
            UiThread.Run(async () =>
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAllAsync();
                await App.Current.LogoutAsync();
            });
            return (AuthViewModel)WaitFor<AuthPage>().BindingContext;
        }

        public void SignIn(AuthViewModel vm, string login, string password = "Passw0rd!")
        {
            UiThread.Invoke(() =>
            {
                vm.Login = login;
                vm.Password = password;
                vm.LoginCommand.Execute(null);
            });
        }

        public static void WaitUntil(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!UiThread.Invoke(condition))
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("condition not met");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Signs in and opens the named event, which shows event set-up under the menu.
        /// </summary>
        public EventSetupViewModel OpenEvent(string login, string name)
        {
            SignIn(ShowSignIn(), login);
            var vm = (HostEventsViewModel)WaitFor<HostEventsPage>().BindingContext;
            AppFixture.WaitUntil(() => vm.Events.Any(e => e.Name == name) && !vm.IsRefresh);
            UiThread.Invoke(() => vm.Events.First(e => e.Name == name).CheckInCommand.Execute(null));

            var setup = (EventSetupViewModel)WaitFor<EventSetupPage>().BindingContext;
            AppFixture.WaitUntil(() => setup.RoleType != null && !setup.IsLoad);
            Assert.IsType<MasterDetailPage>(UiThread.Invoke(() => Application.Current.MainPage));
            return setup;
        }

        /// <summary>
        /// Signs in as the owner, stores the event's check-in steps through event set-up and
        /// starts check-in; returns the list once it shows the attendees.
        /// </summary>
        public CheckInViewModel StartCheckIn(bool details, bool number, bool waiver, string eventName = "Spring 10K")
        {
            var setup = OpenEvent("owner@example.test", eventName);
            UiThread.Invoke(() =>
            {
                setup.RegistrationDetails.Value = details;
                setup.AssingingBibNumbers.Value = number;
                setup.WaiverSign.Value = waiver;
                setup.UpdateSettingsCommand.Execute(null);
            });
            AppFixture.WaitUntil(() => !setup.IsLoad && !setup.IsUpdateEnabled);
            UiThread.Invoke(() => setup.StartCheckInCommand.Execute(null));

            var list = (CheckInViewModel)WaitFor<CheckInPage>().BindingContext;
            AppFixture.WaitUntil(() => list.SearchCheckIn != null && list.SearchCheckIn.Count > 3 && !list.IsLoad && !list.IsRefresh, 30);
            return list;
        }

        /// <summary>
        /// A new attendee on the server, with the code QR-{registrantId}: by default a General
        /// ticket of "Spring 10K", checked in at checkedInAt when one is given.
        /// </summary>
        public void AddAttendee(long registrantId, long productId = 301, long variantId = 3011, DateTimeOffset? checkedInAt = null)
        {
            lock (State.Sync)
            {
                var registration = new Registration
                {
                    RegistrationId = registrantId - 2000,
                    RegistrantId = registrantId,
                    Uuid = $"QR-{registrantId}",
                    ProductId = productId,
                    ProductVariantId = variantId,
                    FirstName = "Sam",
                    LastName = $"Example{registrantId}",
                    Email = $"sam{registrantId}@example.test",
                    ChangedAt = ApiState.Now()
                };
                if (checkedInAt != null)
                {
                    registration.Checkins.Add(new CheckinRecord { CheckinStatus = "CHECKEDIN", CheckinDate = checkedInAt.Value.ToUnixTimeMilliseconds() });
                }
                State.Registrations.Add(registration);
            }
        }

        public string ServerStatus(long registrantId)
        {
            lock (State.Sync)
            {
                return State.FindRegistrant(registrantId).Latest()?.CheckinStatus;
            }
        }

        public void Dispose()
        {
            Server.StopAsync().GetAwaiter().GetResult();
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
