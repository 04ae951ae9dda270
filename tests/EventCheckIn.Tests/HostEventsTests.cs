/*
 * These tests cover what follows sign-in: listing and searching organisations and events,
 * refreshing the list, and event set-up with its settings and locks. Each test signs in through
 * the shared AppFixture, whose ShowSignIn first closes popups and logs out, so a test starts on
 * the sign-in page wherever the previous one left the app. Server data is changed under State.Sync
 * before the app reads it. Set-up results are checked both on the server's CheckInSettings and in
 * what another role then sees.
 */
using System;
using System.Linq;
using System.Threading;
using EventCheckIn.Constants;
using EventCheckIn.ViewModels;
using EventCheckIn.ViewModels.Components;
using EventCheckIn.ViewModels.Popups;
using EventCheckIn.Views.Popups;
using Xamarin.Forms;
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
        /// <summary>
        /// Shared with every test in the "App" collection; events and products added here stay on
        /// the server for later tests.
        /// </summary>
        private readonly AppFixture _app;

        public HostEventsTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void OrganisationsAndEventsAreListedAndSearched()
        {
            _app.SignIn(_app.ShowSignIn(), "owner@example.test");
            var vm = (HostEventsViewModel)_app.WaitFor<HostEventsPage>().BindingContext;

            // The owner sees two organisations and more than two events.
            AppFixture.WaitUntil(() => vm.Organizations.Count == 2 && vm.Events.Count > 2);
            Assert.Contains(vm.Events, e => e.Name == "Spring 10K");
            // "Gallery Night" exists among the server data but must not appear in this list.
            Assert.DoesNotContain(vm.Events, e => e.Name == "Gallery Night");

            UiThread.Invoke(() =>
            {
                // Lower-case "spring" must find "Spring 10K", and it must be the only event left.
                vm.SearchString = "spring";
                vm.SearchCommand.Execute(null);
            });
            AppFixture.WaitUntil(() => vm.Events.Count == 1);
            Assert.Equal("Spring 10K", UiThread.Invoke(() => vm.Events.Single().Name));
        }

        [Fact]
        public void ARefreshShowsANewEvent()
        {
            _app.SignIn(_app.ShowSignIn(), "owner@example.test");
            var vm = (HostEventsViewModel)_app.WaitFor<HostEventsPage>().BindingContext;
            // The first load has finished before the event is added, so only the refresh can bring
            // "Night Run" in.
            AppFixture.WaitUntil(() => vm.Events.Count > 2 && !vm.IsRefresh);
            lock (_app.State.Sync)
            {
                _app.State.Events.Add(new ApiServer.Event { EventId = 299, OrgId = 101, Name = "Night Run", ProductId = 301, Live = true });
            }

            UiThread.Invoke(() => vm.RefreshCommand.Execute(null));
            AppFixture.WaitUntil(() => vm.Events.Any(e => e.Name == "Night Run"));
        }

        [Fact]
        public void SettingsUpdatedByAManagerReachTheServerAndLockStaff()
        {
            var setup = _app.OpenEvent("manager@example.test", "Spring 10K");
            UiThread.Invoke(() =>
            {
                // For the manager the bib-number setting arrives locked from the server.
                Assert.True(setup.AssingingBibNumbers.IsLocked);
                setup.AssingingBibNumbers.Value = false;
                // The toggle commands flip each lock, unlocking bib numbers and locking
                // registration details. Any such change enables Update.
                setup.AttendeeNumIsLockedToggleCommand.Execute(null);
                setup.RegDetailsIsLockedToggleCommand.Execute(null);
                Assert.True(setup.IsUpdateEnabled);
                setup.UpdateSettingsCommand.Execute(null);
            });
            AppFixture.WaitUntil(() =>
            {
                lock (_app.State.Sync)
                {
                    var settings = _app.State.FindProduct(301).CheckInSettings;
                    // The server must end with bib numbers off and unlocked, and registration
                    // details locked.
                    return settings != null && !settings.AssingingBibNumbers && !settings.AssingingBibNumbersIsLocked && settings.RegistrationDetailsIsLocked;
                }
            });

            // OpenEvent logs the manager out and signs staff in.
            var staff = _app.OpenEvent("staff@example.test", "Spring 10K");
            UiThread.Invoke(() =>
            {
                // Staff cannot change the setting the manager locked, but can change the one the
                // manager unlocked.
                Assert.False(staff.RegistrationDetails.IsEnabled);
                Assert.True(staff.AssingingBibNumbers.IsEnabled);
            });
        }

        [Fact]
        public void EventSetupStartsFromTheServersSettingsWithTheirLocks()
        {
            lock (_app.State.Sync)
            {
                var product = new ApiServer.Product { ProductId = 307 };
                product.Variants.Add(new ApiServer.Variant { ProductId = 307, ProductVariantId = 3071, Name = "Adult" });
                product.Variants.Add(new ApiServer.Variant { ProductId = 307, ProductVariantId = 3072, Name = "Child" });
                product.Variants.Add(new ApiServer.Variant { ProductId = 307, ProductVariantId = 3073, Name = "Family" });
                // Stored settings select two of the three variants and lock all three settings,
                // but set no step flags.
                product.CheckInSettings = new ApiServer.CheckInSettings
                {
                    Id = 7, ProductId = 307, ProductVariantIds = { 3071, 3072 },
                    RegistrationDetailsIsLocked = true, AssingingBibNumbersIsLocked = true, ProductVariantsIsLocked = true
                };
                _app.State.Products.Add(product);
                _app.State.Events.Add(new ApiServer.Event { EventId = 207, OrgId = 101, Name = "Harbour Swim", ProductId = 307, Live = true });
                // Gives the membership of user 3 access to product 307, so the event is listed for
                // the staff login below.
                _app.State.Memberships.Single(m => m.UserId == 3).ProductAccessList.Add("307");
            }

            var staff = _app.OpenEvent("staff@example.test", "Harbour Swim");
            AppFixture.WaitUntil(() => staff.ProductVariantsCollection.Count == 3);
            UiThread.Invoke(() =>
            {
                // Step flags missing from the stored settings read as false.
                Assert.False((bool)staff.RegistrationDetails.Value);
                Assert.False((bool)staff.AssingingBibNumbers.Value);
                Assert.True(staff.RegistrationDetails.IsLocked && staff.AssingingBibNumbers.IsLocked && staff.ProductVariants.IsLocked);
                Assert.False(staff.RegistrationDetails.IsEnabled || staff.AssingingBibNumbers.IsEnabled || staff.ProductVariants.IsEnabled);
                // The selection shows the stored variants by name, in stored order.
                Assert.Equal(new[] { "Adult", "Child" }, staff.SelectedProductVariantsCollection.Cast<ListItemViewModel>().Select(v => v.Name));
                // With the variants locked, selection is turned off entirely.
                Assert.Equal(SelectionMode.None, staff.ProductVariantsSelectionMode);
            });
        }

        [Fact]
        public void ATicketTypePickedWhereNoneWasStoredEnablesUpdate()
        {
            lock (_app.State.Sync)
            {
                // This product has no CheckInSettings, so set-up starts with nothing stored.
                var product = new ApiServer.Product { ProductId = 309 };
                product.Variants.Add(new ApiServer.Variant { ProductId = 309, ProductVariantId = 3091, Name = "Adult" });
                product.Variants.Add(new ApiServer.Variant { ProductId = 309, ProductVariantId = 3092, Name = "Child" });
                _app.State.Products.Add(product);
                _app.State.Events.Add(new ApiServer.Event { EventId = 209, OrgId = 101, Name = "Lake Walk", ProductId = 309, Live = true });
            }

            var setup = _app.OpenEvent("owner@example.test", "Lake Walk");
            AppFixture.WaitUntil(() => setup.ProductVariantsCollection.Count == 2);
            UiThread.Invoke(() =>
            {
                Assert.False(setup.IsUpdateEnabled);
                setup.SelectedProductVariantsCollection.Add(setup.ProductVariantsCollection[0]);
                // Picking a ticket type where none was stored counts as a change and enables
                // Update.
                Assert.True(setup.IsUpdateEnabled);
            });
        }

        [Fact]
        public void CheckInStartsAndTheEventCanBeChanged()
        {
            var setup = _app.OpenEvent("owner@example.test", "Spring 10K");
            UiThread.Invoke(() => setup.StartCheckInCommand.Execute(null));
            var list = (CheckInViewModel)_app.WaitFor<CheckInPage>().BindingContext;
            AppFixture.WaitUntil(() => list.SearchCheckIn != null && list.SearchCheckIn.Count > 0 && !list.IsLoad);

            // Leaving for the events list while check-in runs asks first through BackClickPopup.
            UiThread.Invoke(() => App.CurrentMenuViewModel.GoToHostEventsCommand.Execute(null));
            var popup = _app.WaitFor<BackClickPopup>();
            UiThread.Invoke(() => ((BackClickPopupViewModel)popup.BindingContext).OkCommand.Execute(null));
            _app.WaitFor<HostEventsPage>();
            // The change-event flag is cleared again once the events page is shown.
            Assert.False(App.IsChangeEventClicked);
        }
    }
}
