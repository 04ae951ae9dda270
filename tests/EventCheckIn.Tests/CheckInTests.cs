using System.Collections.Generic;
using System.Linq;
using EventCheckIn.ViewModels;
using EventCheckIn.ViewModels.Components;
using EventCheckIn.ViewModels.Popups;
using EventCheckIn.Views;
using EventCheckIn.Views.Popups;
using SignaturePad.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace EventCheckIn.Tests
{
    /// <summary>
    /// The check-in list of "Spring 10K" (product 301) and the check-in steps its settings ask for.
    /// </summary>
    [Collection("App")]
    public class CheckInTests
    {
        /// <summary>
        /// One instance for the whole collection; nothing here resets the server's registrations
        /// between tests.
        /// </summary>
        private readonly AppFixture _app;

        public CheckInTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// First throws when the registrant is not among the rows loaded now, for example when it
        /// lies beyond the first page or a search has filtered it out.
        /// </summary>
        public static CheckInItemViewModel Row(CheckInViewModel list, long registrantId) =>
            UiThread.Invoke(() => list.SearchCheckIn.First(r => r.RegistrantId == registrantId));

        /// <summary>
        /// Pre-order walk of the logical tree, starting with the element itself, so a view nested
        /// at any depth of a page can be found by type.
        /// </summary>
        public static IEnumerable<Element> Tree(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Tree));

        [Fact]
        public void AttendeesAreDownloadedSearchedAndRefreshed()
        {
            // All three check-in steps off, so a check-in goes straight through.
            var list = _app.StartCheckIn(false, false, false);
            string name;
            lock (_app.State.Sync)
            {
                // Read under the lock, because the server may be answering the app at the same
                // time.
                name = _app.State.FindRegistrant(7001).FirstName;
            }

            UiThread.Invoke(() =>
            {
                list.SearchString = name;
                list.SearchAttendeeCommand.Execute(null);
            });
            // Every shown row must carry the searched name, so a list still holding unfiltered
            // rows does not pass.
            AppFixture.WaitUntil(() => list.SearchCheckIn.Count >= 1 && list.SearchCheckIn.All(r => r.FirstName == name));

            lock (_app.State.Sync)
            {
                var registration = _app.State.FindRegistrant(7001);
                registration.FirstName = "Renamed";
                // ChangedAt is set to now together with the rename on the server.
                registration.ChangedAt = ApiServer.ApiState.Now();
            }
            UiThread.Invoke(() =>
            {
                // Only the renamed attendee matches "Renamed", so exactly one such row proves the
                // refresh fetched the changed record rather than filtering old data.
                list.SearchString = "Renamed";
                list.RefreshCommand.Execute(null);
            });
            AppFixture.WaitUntil(() => !list.IsRefresh && list.SearchCheckIn.Count == 1 && list.SearchCheckIn[0].FirstName == "Renamed", 30);
        }

        [Fact]
        public void PagesLoadedAfterACheckInShowEveryAttendeeOnce()
        {
            lock (_app.State.Sync)
            {
                var product = new ApiServer.Product { ProductId = 308 };
                product.Variants.Add(new ApiServer.Variant { ProductId = 308, ProductVariantId = 3081, Name = "General" });
                _app.State.Products.Add(product);
                _app.State.Events.Add(new ApiServer.Event { EventId = 208, OrgId = 101, Name = "City Marathon", ProductId = 308, Live = true });
            }
            // 118 attendees, 8001 to 8118, on a new event whose product has a single variant.
            for (long registrantId = 8001; registrantId <= 8118; registrantId++)
            {
                _app.AddAttendee(registrantId, 308, 3081);
            }
            var list = _app.StartCheckIn(false, false, false, "City Marathon");
            // The first download shows a page of 50 rows.
            Assert.Equal(50, UiThread.Invoke(() => list.SearchCheckIn.Count));

            // The check-in happens before any later page is loaded, so the pages fetched
            // afterwards must neither repeat nor skip rows around it.
            UiThread.Invoke(() => Row(list, 8002).CommandCheckIn.Execute(null));
            _app.WaitFor<CheckInSuccessPopup>();
            AppFixture.WaitUntil(() => Row(list, 8002).IsCheckIn);

            // The infinite scroll loads the next page each time the list's last row appears.
            var rows = _app.WaitFor<CheckInPage>().FindByName<ListView>("AttendeesList");
            foreach (var expected in new[] { 100, 118 })
            {
                // Raises ItemAppearing for the current last row, which is what makes
                // InfiniteScrollBehavior ask the ItemsSource for the next page.
                UiThread.Invoke(() => rows.SendCellAppearing(new TextCell { BindingContext = list.SearchCheckIn.Last() }));
                // The pages go 50, then 100, then 118 (100 plus the 18 left); the wait also needs
                // IsBusy false before the next row is sent.
                AppFixture.WaitUntil(() => list.SearchCheckIn.Count == expected && !list.IsBusy);
            }
            var ids = UiThread.Invoke(() => list.SearchCheckIn.Select(r => r.RegistrantId).ToList());
            // An exact ordered list of ids catches a duplicate or a gap that a count of 118 alone
            // would miss.
            Assert.Equal(Enumerable.Range(8001, 118).Select(i => (long)i), ids);
        }

        [Fact]
        public void ACheckInWithEveryStepReachesTheServer()
        {
            // Registration details, bib numbers and waiver are all on, so the three pages follow
            // one another in that order.
            var list = _app.StartCheckIn(true, true, true);
            UiThread.Invoke(() => Row(list, 7001).CommandCheckIn.Execute(null));

            var details = (AttendeeInformationViewModel)_app.WaitFor<AttendeeInformationPage>().BindingContext;
            UiThread.Invoke(() => details.NextCommand.Execute(null));

            var number = (AttendeeIdViewModel)_app.WaitFor<AttendeeIdPage>().BindingContext;
            UiThread.Invoke(() =>
            {
                // The number is put in as if it had been scanned.
                number.ResulScanQrStr = "501";
                number.NextCommand.Execute(null);
            });

            var waiverPage = _app.WaitFor<WaiverPage>();
            // The signature pad appears in the waiver page's tree only after a wait, so the test
            // waits before searching for it.
            AppFixture.WaitUntil(() => Tree(waiverPage).OfType<SignaturePadView>().Any());
            UiThread.Invoke(() =>
            {
                var pad = Tree(waiverPage).OfType<SignaturePadView>().Single();
                // Done on an empty pad hands nothing on, and Done is taken again once signed.
                ((WaiverItemViewModel)pad.BindingContext).DoneSigningCommand.Execute(null);
                // A three-point stroke, so the pad is no longer empty when Done is executed the
                // second time.
                pad.AddStroke(new Point(1, 1), new Point(20, 12), new Point(40, 3));
                ((WaiverItemViewModel)pad.BindingContext).DoneSigningCommand.Execute(null);
            });

            _app.WaitFor<CheckInSuccessPopup>();
            lock (_app.State.Sync)
            {
                var registration = _app.State.FindRegistrant(7001);
                // The server's latest check-in record must carry the status, and the registration
                // must carry the bib number and at least one signed waiver.
                Assert.Equal("CHECKEDIN", registration.Latest().CheckinStatus);
                Assert.Equal("501", registration.BibNumber);
                Assert.NotEmpty(registration.Latest().SignedWaivers);
            }
        }

        [Fact]
        public void ACheckedInAttendeeAsksAgainAndCanBeCheckedOut()
        {
            var list = _app.StartCheckIn(false, false, false);
            // For 7002, check-in opens DoubleCheckInPopup instead of checking in.
            UiThread.Invoke(() => Row(list, 7002).CommandCheckIn.Execute(null));
            var popup = _app.WaitFor<DoubleCheckInPopup>();
            UiThread.Invoke(() => ((DoubleCheckInPopupViewModel)popup.BindingContext).CancelCommand.Execute(null));
            // Cancelling the popup returns to the list.
            _app.WaitFor<CheckInPage>();

            UiThread.Invoke(() => Row(list, 7002).CommandCheckOut.Execute(null));
            var checkOut = _app.WaitFor<CheckOutPopup>();
            UiThread.Invoke(() => ((CheckOutPopupViewModel)checkOut.BindingContext).OkCommand.Execute(null));
            // Waits for the server status and for the app's flag that the check-out popup is shown
            // to clear.
            AppFixture.WaitUntil(() => _app.ServerStatus(7002) == "CHECKEDOUT" && !App.IsCheckOutPopupShow);
            _app.WaitFor<CheckInPage>();
        }

        [Fact]
        public void ASingleDayTicketCheckedInOnAnEarlierDayIsCheckedInWithoutAsking()
        {
            lock (_app.State.Sync)
            {
                var product = _app.State.FindProduct(301);
                var now = ApiServer.ApiState.Now();
                // The window runs from now minus 3 600 000 to now plus 43 200 000, that is one
                // hour back and twelve hours ahead when counted in milliseconds as CheckinDate is.
                // The variant is also added to the product's check-in variants.
                product.Variants.Add(new ApiServer.Variant { ProductId = 301, ProductVariantId = 3016, Name = "SingleDay", CheckInStartDate = now - 3600000, CheckInEndDate = now + 43200000 });
                product.CheckInSettings.ProductVariantIds.Add(3016);
            }
            // The earlier check-in is a day old, so it falls before the current window.
            _app.AddAttendee(7207, variantId: 3016, checkedInAt: System.DateTimeOffset.Now.AddDays(-1));
            var list = _app.StartCheckIn(false, false, false);

            UiThread.Invoke(() => Row(list, 7207).CommandCheckIn.Execute(null));
            // Success comes directly, with no DoubleCheckInPopup such as 7002 gets.
            _app.WaitFor<CheckInSuccessPopup>();
        }

        [Fact]
        public void ATicketOutsideItsWindowIsNotCheckedIn()
        {
            var list = _app.StartCheckIn(false, false, false);
            UiThread.Invoke(() => Row(list, 7004).CommandCheckIn.Execute(null));
            var popup = _app.WaitFor<CheckInNotAvailable>();
            // The popup must explain itself with a non-empty Description label.
            Assert.False(string.IsNullOrEmpty(UiThread.Invoke(() => popup.FindByName<Label>("Description").Text)));

            UiThread.Invoke(() => ((CheckInNotAvailableViewModel)popup.BindingContext).CancelCommand.Execute(null));
            _app.WaitFor<CheckInPage>();
            // After cancelling, the server must not hold a check-in for 7004.
            Assert.NotEqual("CHECKEDIN", _app.ServerStatus(7004));
        }

        [Fact]
        public void AnotherAttendeesNumberIsRefusedAndTheAttendeesOwnIsKept()
        {
            _app.AddAttendee(7205);
            _app.AddAttendee(7206);
            lock (_app.State.Sync)
            {
                _app.State.FindRegistrant(7205).BibNumber = "B-5";
                _app.State.FindRegistrant(7206).BibNumber = "B-6";
            }
            var list = _app.StartCheckIn(false, true, false);
            UiThread.Invoke(() => Row(list, 7205).CommandCheckIn.Execute(null));
            var number = (AttendeeIdViewModel)_app.WaitFor<AttendeeIdPage>().BindingContext;
            UiThread.Invoke(() =>
            {
                number.ResulScanQrStr = "B-6";
                // Typing another attendee's number marks it red, and typing the attendee's own
                // number turns it back to black.
                Assert.Equal(Color.Red, number.IsDoubleBibColor);
                number.ResulScanQrStr = "B-5";
                Assert.Equal(Color.Black, number.IsDoubleBibColor);
                number.ResulScanQrStr = "B-6";
                number.NextCommand.Execute(null);
            });
            // Going on with the other attendee's number ends at AreadyExistsPopup, and nothing is
            // checked in.
            _app.WaitFor<AreadyExistsPopup>();
            Assert.NotEqual("CHECKEDIN", _app.ServerStatus(7205));
        }

        [Fact]
        public void AnOfflineCheckInIsSentWhenTheNetworkReturns()
        {
            var list = _app.StartCheckIn(false, false, false);
            // With no network access the check-in is kept on the device, counted as unsynced, and
            // does not reach the server.
            Connectivity.SetNetworkAccess(NetworkAccess.None);
            try
            {
                UiThread.Invoke(() => Row(list, 7003).CommandCheckIn.Execute(null));
                AppFixture.WaitUntil(() => list.CountOfUnsyncedCheckIns == 1);
                Assert.NotEqual("CHECKEDIN", _app.ServerStatus(7003));
            }
            finally
            {
                // Access is restored in finally so the shared app is not left offline for later
                // tests even if an assertion fails.
                Connectivity.SetNetworkAccess(NetworkAccess.Internet, ConnectionProfile.WiFi);
            }
            // Once the network returns, the queued check-in reaches the server and the unsynced
            // count drops back to 0.
            AppFixture.WaitUntil(() => _app.ServerStatus(7003) == "CHECKEDIN" && list.CountOfUnsyncedCheckIns == 0, 30);
        }
    }
}
