/*
 * Drives the running app through its view models on the UI thread, with AppFixture supplying
 * attendees, server state and page waits. Scanner tests open the scan page from a started check-in
 * list, feed a code to the last attached ZXingScannerView, wait for the view model's IsScan flag
 * and then run a command, checking the popup or page that follows and, where it matters, the
 * server state read under State.Sync. The last two tests reach the server through the attendee
 * profile and through the attendee-number page instead.
 */
using System.Linq;
using EventCheckIn.ViewModels;
using EventCheckIn.ViewModels.Popups;
using EventCheckIn.Views;
using EventCheckIn.Views.Popups;
using Xamarin.Forms.Platform.Headless;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace EventCheckIn.Tests
{
    /// <summary>
    /// QR scanning from the check-in list, the attendee profile, and the attendee number scan.
    /// </summary>
    [Collection("App")]
    public class ScanTests
    {
        private readonly AppFixture _app;

        public ScanTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Runs the list's scan command on the UI thread, then waits for ScanCheckInPage and
        /// returns its view model.
        /// </summary>
        private ScanChekInViewModel OpenScanner(CheckInViewModel list)
        {
            UiThread.Invoke(() => list.GoOnScanCheckInPageCommand.Execute(null));
            return (ScanChekInViewModel)_app.WaitFor<ScanCheckInPage>().BindingContext;
        }

        private static void Scan(string code)
        {
            // The page may not have created its scanner view yet, so this waits for one; the most
            // recently attached view is used.
            AppFixture.WaitUntil(() => ZXingScannerView.Attached.Any());
            // Blocks on the task that Scan returns and asserts that the view reported the code as
            // taken.
            Assert.True(UiThread.Invoke(() => ZXingScannerView.Attached.Last()).Scan(code).GetAwaiter().GetResult());
        }

        [Fact]
        public void AKnownCodeScannedIsCheckedIn()
        {
            // Scanning QR-7201 finds the attendee added here as 7201.
            _app.AddAttendee(7201);
            var scanner = OpenScanner(_app.StartCheckIn(false, false, false));

            Scan("QR-7201");
            // Check-in runs only once IsScan is set, so it acts on the scanned attendee.
            AppFixture.WaitUntil(() => scanner.IsScan);
            UiThread.Invoke(() => scanner.CheckInCommand.Execute(null));
            // Success is judged first by the server-side status, then by the popup.
            AppFixture.WaitUntil(() => _app.ServerStatus(7201) == "CHECKEDIN");
            _app.WaitFor<CheckInSuccessPopup>();
        }

        [Fact]
        public void AScannedAttendeeAlreadyCheckedInAsksFirst()
        {
            // Checked in five minutes ago, so a second check-in asks first.
            _app.AddAttendee(7204, checkedInAt: System.DateTimeOffset.Now.AddMinutes(-5));
            var scanner = OpenScanner(_app.StartCheckIn(false, false, false));

            Scan("QR-7204");
            AppFixture.WaitUntil(() => scanner.IsScan);
            UiThread.Invoke(() => scanner.CheckInCommand.Execute(null));
            var popup = _app.WaitFor<DoubleCheckInPopup>();
            // Cancel returns to the scanner page without checking in again.
            UiThread.Invoke(() => ((DoubleCheckInPopupViewModel)popup.BindingContext).CancelCommand.Execute(null));
            _app.WaitFor<ScanCheckInPage>();
        }

        [Fact]
        public void AnAttendeeWithNoTicketTypeIsRefusedAndTheScannerFreed()
        {
            _app.AddAttendee(7208);
            // State is shared with the server side, so changes are made under its lock.
            lock (_app.State.Sync)
            {
                // Clearing the variant leaves the attendee with no ticket type.
                _app.State.FindRegistrant(7208).ProductVariantId = null;
            }
            var scanner = OpenScanner(_app.StartCheckIn(false, false, false));

            Scan("QR-7208");
            AppFixture.WaitUntil(() => scanner.IsScan);
            UiThread.Invoke(() => scanner.CheckInCommand.Execute(null));
            _app.WaitFor<CheckInNotAvailable>();
            // IsLoad going false shows the scanner was freed after the refusal.
            AppFixture.WaitUntil(() => !scanner.IsLoad);
        }

        [Fact]
        public void AnUnknownCodeIsRefusedUntilClosed()
        {
            OpenScanner(_app.StartCheckIn(false, false, false));

            // No attendee holds this code.
            Scan("QR-NOPE");
            var popup = _app.WaitFor<InvalidQRPopup>();
            // App.IsInvalidQR is set while the popup is up and cleared once it is cancelled, as
            // the two asserts check.
            Assert.True(App.IsInvalidQR);
            UiThread.Invoke(() => ((InvalidQRPopupViewModel)popup.BindingContext).CancelCommand.Execute(null));
            _app.WaitFor<ScanCheckInPage>();
            Assert.False(App.IsInvalidQR);
        }

        [Fact]
        public void TheProfileOpensFromAScan()
        {
            var scanner = OpenScanner(_app.StartCheckIn(false, false, false));

            // No attendee is added here; the test relies on registrant 7002 already held by the
            // fixture.
            Scan("QR-7002");
            AppFixture.WaitUntil(() => scanner.IsScan);
            UiThread.Invoke(() => scanner.AttendeeProfileCommand.Execute(null));
            var profile = (AttendeeProfileViewModel)_app.WaitFor<AttendeeProfilePage>().BindingContext;
            // BigName may be filled after the page shows, so the test waits until it starts with
            // the registrant's first name.
            AppFixture.WaitUntil(() => profile.BigName != null && profile.BigName.StartsWith(_app.State.FindRegistrant(7002).FirstName));
        }

        [Fact]
        public void AnAddOnHandedOutFromTheProfileReachesTheServer()
        {
            var list = _app.StartCheckIn(false, false, false);
            UiThread.Invoke(() => CheckInTests.Row(list, 7001).CommandAttendeeProfile.Execute(null));
            var profile = (AttendeeProfileViewModel)_app.WaitFor<AttendeeProfilePage>().BindingContext;
            AppFixture.WaitUntil(() => profile.Items != null && profile.Items.Any(i => i.OrderLineId == 9001));

            UiThread.Invoke(() =>
            {
                // Checking the item and going Up run in one UI-thread call; the server is checked
                // only after the list page is back.
                profile.Items.First(i => i.OrderLineId == 9001).CheckCommand.Execute(null);
                // The toolbar's Up arrow, as Android delivers it to MainActivity.
                _app.Activity.OnOptionsItemSelected(new Android.Views.MenuItem(Android.Resource.Id.Home));
            });

            _app.WaitFor<CheckInPage>();
            AppFixture.WaitUntil(() =>
            {
                lock (_app.State.Sync)
                {
                    return _app.State.FindOrderLine(9001, out _).FulfilledQuantity == 2;
                }
            });
        }

        [Fact]
        public void AnAttendeeNumberCanBeScanned()
        {
            _app.AddAttendee(7202);
            // Unlike the other tests here, the second flag is set, and with it the row's check-in
            // command leads to AttendeeIdPage.
            var list = _app.StartCheckIn(false, true, false);
            // The wait also ends at 50 rows, in case 7202 is not among the first rows loaded; the
            // search below finds it either way.
            AppFixture.WaitUntil(() => list.SearchCheckIn.Any(r => r.RegistrantId == 7202) || list.SearchCheckIn.Count >= 50);
            // The search narrows the list to a single row before that row's command runs.
            UiThread.Invoke(() => list.SearchString = "Example7202");
            UiThread.Invoke(() => list.SearchAttendeeCommand.Execute(null));
            AppFixture.WaitUntil(() => list.SearchCheckIn.Count == 1);
            UiThread.Invoke(() => CheckInTests.Row(list, 7202).CommandCheckIn.Execute(null));

            var page = _app.WaitFor<AttendeeIdPage>();
            var number = (AttendeeIdViewModel)page.BindingContext;
            // This page's scanner is found by its name rather than from the attached list.
            Assert.True(UiThread.Invoke(() => (ZXingScannerView)page.FindByName("ScannerView")).Scan("B-77").GetAwaiter().GetResult());
            AppFixture.WaitUntil(() => number.ResulScanQrStr == "B-77");

            // Next sends the scanned number, which must reach the server as the registrant's bib
            // number.
            UiThread.Invoke(() => number.NextCommand.Execute(null));
            AppFixture.WaitUntil(() =>
            {
                lock (_app.State.Sync)
                {
                    return _app.State.FindRegistrant(7202).BibNumber == "B-77";
                }
            });
        }
    }
}
