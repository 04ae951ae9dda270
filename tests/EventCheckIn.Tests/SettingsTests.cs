/*
 * Walks menu pages reached from a running check-in: the stats counts, the tutorial and the device
 * name setting. The stats test builds its event through a full sign-in, organization and event
 * pick, while the others start from AppFixture.StartCheckIn. Each test checks a result that the
 * page or the server derives: counts on the stats view model, a filled check-in list, or the
 * device id the server records for a check-in.
 */
using System;
using System.Linq;
using EventCheckIn.ViewModels;
using EventCheckIn.Views;
using EventCheckIn.Views.Popups;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace EventCheckIn.Tests
{
    /// <summary>
    /// The menu's stats, tutorial and my settings pages.
    /// </summary>
    [Collection("App")]
    public class SettingsTests
    {
        private readonly AppFixture _app;

        public SettingsTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void StatsCountTodayTheWholeEventAndADay()
        {
            // Two check-ins in the last minutes and one three days back: the whole event counts 3,
            // today counts 2 and the other day counts 1.
            var now = DateTimeOffset.Now;
            var otherDay = now.AddDays(-3);
            _app.AddAttendee(7611, 306, 3061, now.AddMinutes(-1));
            _app.AddAttendee(7612, 306, 3061, now.AddMinutes(-2));
            _app.AddAttendee(7613, 306, 3061, otherDay);

            _app.SignIn(_app.ShowSignIn(), "owner@example.test");
            var host = (HostEventsViewModel)_app.WaitFor<HostEventsPage>().BindingContext;
            // Both organizations must load, and the refresh must finish, before one is picked.
            AppFixture.WaitUntil(() => host.Organizations.Count == 2 && !host.IsRefresh);
            UiThread.Invoke(() => host.Organizations.First(o => o.OrgId == 102).CheckCommand.Execute(null));
            // Gallery Night is looked up only after org 102's events have loaded.
            AppFixture.WaitUntil(() => host.Events.Any(e => e.Name == "Gallery Night") && !host.IsRefresh);
            UiThread.Invoke(() => host.Events.First(e => e.Name == "Gallery Night").CheckInCommand.Execute(null));
            var setup = (EventSetupViewModel)_app.WaitFor<EventSetupPage>().BindingContext;
            AppFixture.WaitUntil(() => setup.RoleType != null && !setup.IsLoad);
            UiThread.Invoke(() => setup.StartCheckInCommand.Execute(null));
            var list = (CheckInViewModel)_app.WaitFor<CheckInPage>().BindingContext;
            // The list shows four rows though three attendees are added here; the stats below
            // count 4 tickets and 3 check-ins.
            AppFixture.WaitUntil(() => list.SearchCheckIn != null && list.SearchCheckIn.Count == 4 && !list.IsLoad);

            UiThread.Invoke(() => App.CurrentMenuViewModel.GoToStatsCommand.Execute(null));
            var stats = (StatsEventViewModel)_app.WaitFor<StatsEventPage>().BindingContext;
            // The whole event is counted first, before any day is chosen.
            AppFixture.WaitUntil(() => !stats.IsLoad && !stats.IsRefresh && stats.CountOfCheckIn == 3);
            Assert.Equal(4, stats.CountOfTicket);

            UiThread.Invoke(() => stats.TodayCommand.Execute(null));
            AppFixture.WaitUntil(() => !stats.IsRefresh && stats.CountOfCheckIn == 2);

            UiThread.Invoke(() =>
            {
                // Date is set in the same UI call just before DateCommand, so the command runs
                // with the other day.
                stats.Date = otherDay.LocalDateTime;
                stats.DateCommand.Execute(null);
            });
            AppFixture.WaitUntil(() => !stats.IsRefresh && stats.CountOfCheckIn == 1);
        }

        [Fact]
        public void TheTutorialStartsCheckIn()
        {
            // A started list gives the menu used to open the tutorial.
            _app.StartCheckIn(false, false, false);
            UiThread.Invoke(() => App.CurrentMenuViewModel.GoToTutorialCommand.Execute(null));
            var tutorial = (TutorialViewModel)_app.WaitFor<TutorialPage>().BindingContext;

            UiThread.Invoke(() => tutorial.StartCheckinCommand.Execute(null));
            var list = (CheckInViewModel)_app.WaitFor<CheckInPage>().BindingContext;
            // The tutorial's start command must lead back to a check-in list that has rows and has
            // finished loading.
            AppFixture.WaitUntil(() => list.SearchCheckIn != null && list.SearchCheckIn.Count > 0 && !list.IsLoad);
        }

        [Fact]
        public void ARenamedDeviceNamesTheNextCheckIn()
        {
            _app.AddAttendee(7203);
            _app.StartCheckIn(false, false, false);
            UiThread.Invoke(() => App.CurrentMenuViewModel.GoToMySettingsCommand.Execute(null));
            var settings = (MySettingsViewModel)_app.WaitFor<MySettingsPage>().BindingContext;
            AppFixture.WaitUntil(() => settings.DeviceName != null);
            UiThread.Invoke(() =>
            {
                // Rename and update run together, so the update sends the new name.
                settings.DeviceName = "Gate 9";
                settings.UpdateCommand.Execute(null);
            });
            // The wait ends only when App.DeviceName carries the new name.
            AppFixture.WaitUntil(() => App.DeviceName == "Gate 9");

            UiThread.Invoke(() => settings.BackButtonCommand.Execute(null));
            var list = (CheckInViewModel)_app.WaitFor<CheckInPage>().BindingContext;
            AppFixture.WaitUntil(() => list.SearchCheckIn.Any(r => r.RegistrantId == 7203) && !list.IsLoad);
            UiThread.Invoke(() => CheckInTests.Row(list, 7203).CommandCheckIn.Execute(null));
            AppFixture.WaitUntil(() =>
            {
                lock (_app.State.Sync)
                {
                    // Latest() may be null before the check-in arrives, hence the
                    // null-conditional; the new name must appear as that check-in's DeviceId.
                    return _app.State.FindRegistrant(7203).Latest()?.DeviceId == "Gate 9";
                }
            });
            _app.WaitFor<CheckInSuccessPopup>();
        }
    }
}
