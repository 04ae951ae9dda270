/*
 * Drives the scan-to-check-in flow for one event product: a scanned code is looked up as an
 * attendee and, on request, checked against the product's allowed ticket variants, the variant's
 * check-in window and a same-day repeat check-in before being sent. The shared App.IsInvalidQR
 * flag gates the flow: while it is true, ScanResult drops every scan, and GoOnCheckIn, the
 * invalid-code popup, the back button and the profile route all set it. Only ContinueCheckIn sets
 * it back to false, once a check-in request has returned any status other than Unauthorized. Each
 * path fills App.CurrentCheckInItemViewModel for the pages and popups it opens, and BeforeCheckIn
 * hands the final step to the main thread.
 */
using EventCheckIn.Constants;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings;
using EventCheckIn.DAL.Models.Product;
using EventCheckIn.DAL.ViewModels.CheckIns;
using EventCheckIn.Helpers;
using EventCheckIn.Models;
using EventCheckIn.Services;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using EventCheckIn.ViewModels.Popups;
using EventCheckIn.Views.Popups;
using Plugin.Vibrate;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ZXing;

namespace EventCheckIn.ViewModels
{
	/// <summary>
	/// Each new instance registers itself in static and App-wide slots, so code elsewhere reaches
	/// whichever scan screen was created last.
	/// </summary>
	public class ScanChekInViewModel : BaseViewModel
    {
		/// <summary>
		/// Set by the constructor, so it always refers to the latest instance, not necessarily the
		/// one on screen.
		/// </summary>
		public static ScanChekInViewModel Current { get; set; }

		bool _isScan = false;
		bool _isTorch = false;		

        public bool IsTorch
        {
            get { return _isTorch; }
            set
            {
                SetProperty(ref _isTorch, value);
            }
        }

		readonly IEventsRepository _eventsRepository;

		int _countOfInvalids = 0;
		string _resultScanQrStr;
		double _fs17_2;

		/// <summary>
		/// Started in the constructor with a 5000 ms interval; its callback, Init, only stops it
		/// again.
		/// </summary>
		TimerHelper timer;

        /// <summary>
        /// Expression-bodied, so every read of a command property builds a new Command instance.
        /// </summary>
        public ICommand ScanCommand => new Command<Result>(async (Result e) => await ScanResult(e));

        public ICommand CheckInCommand => new Command(async () => await GoOnCheckIn());

        public ICommand AttendeeProfileCommand => new Command(GoOnAttendeeProfile);

        public ICommand TorchCommand => new Command(() => { IsTorch = !IsTorch; });

        public ICommand BackButtonCommand => new Command(BackButtonPopups);
        /// <summary>
        /// Raises App.IsInvalidQR before the modal closes, so scan results still arriving while the
        /// page pops are dropped by ScanResult.
        /// </summary>
        public void BackButtonPopups()
        {
            App.IsInvalidQR = true;
            Device.BeginInvokeOnMainThread(async () => await NavigationService.PopModalAsync(false));
        }

        private IFormApiService FormService { get; set; }

        private IAttendeesRepository AttendeesRepository { get; set; }

        public bool IsScan
        {
            get { return _isScan; }
            set
            {
                SetProperty(ref _isScan, value);
            }
        }

        public string ResulScanQrStr
        {
            get { return _resultScanQrStr; }
            set
            {
                SetProperty(ref _resultScanQrStr, value);
            }
        }

        /// <summary>
        /// The setter stores twice the assigned value, so an App font size of 17 is exposed here as
        /// 34.
        /// </summary>
        public double Fs17_2
        {
            get { return _fs17_2; }
            set
            {
                SetProperty(ref _fs17_2, value * 2);
            }
        }

        /// <summary>
        /// Re-entry guard for the Status handler in PushCheckInNotAvailableAsync, covering the time
        /// its popup pop is being awaited.
        /// </summary>
        bool isInNotAvailableClick { get; set; }

        /// <summary>
        /// Clearing App.IsInvalidQR here is what lets ScanResult accept codes on a freshly opened
        /// scan page.
        /// </summary>
        public ScanChekInViewModel()
        {
            Fs17_2 = App.Current.Fs17;
            App.IsAfterQR = true;
            App.IsInvalidQR = false;
            App.IsScanPageNow = true;
            App.CurrentScanChekInViewModel = this;
            Current = this;
            Title = "Scan";
            FormService = DependencyLocator.Resolve<IFormApiService>();
            AttendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();
            _eventsRepository = DependencyLocator.Resolve<IEventsRepository>();

            timer = new TimerHelper(async () => { await Init(); }, TimeSpan.FromMilliseconds(5000));
            timer.StartTimer();
        }

        /// <summary>
        /// Stops the timer that invoked it; nothing else is done when the interval elapses.
        /// </summary>
        async Task Init()
        {
            timer.StopTimer();
        }

        /// <summary>
        /// Only looks the code up and reports a miss; the check-in itself starts from
        /// CheckInCommand, which reads the stored ResulScanQrStr.
        /// </summary>
        public async Task ScanResult(Result result)
        {
            // Scans are ignored while a popup, check-in or navigation owns the flow; see the
            // overview for who sets this flag.
            if (App.IsInvalidQR)
            {
                return;
            }
            ResulScanQrStr = result.Text;

			if (!string.IsNullOrEmpty(ResulScanQrStr))
            {
                // With no product selected no lookup is possible, so any non-empty code is
                // reported as invalid.
                if (!App.CurrentEventViewModel.ProductId.HasValue)
                {
                    await ShowInvalidQRPopupAsync();
                    return;
                }

                IsScan = true;

                AttendeeListInfo attendee = null;
                // Each lookup opens and disposes its own context rather than holding one for the
                // life of the page.
                using (var context = new ApplicationContext())
                {
                    attendee = await AttendeesRepository
                        .GetAttendeeListInfoAsync(App.CurrentEventViewModel.ProductId.Value, ResulScanQrStr, context);
                }

                // A found attendee leaves IsScan true so the view can offer check-in or profile
                // for the stored code.
                if (attendee == null)
                {
                    await ShowInvalidQRPopupAsync();
                }
            }
        }

        /// <summary>
        /// Blocks further scans and clears the scanning state before showing the popup, so scans
        /// made while it opens are not handled.
        /// </summary>
        private async Task ShowInvalidQRPopupAsync()
        {
            App.IsInvalidQR = true;
			IsScan = false;
            await PopupNavigation.Instance.PushAsync(new InvalidQRPopup());
        }

        /// <summary>
        /// Builds the item model GoOnCheckIn uses to test the check-in window; the window bounds
        /// come from the attendee's product variant, and both stay null when the attendee has no
        /// variant.
        /// </summary>
        private async Task<CheckInItemViewModel> MapAttendeeListInfoInCheckInItemViewModel(AttendeeListInfo attendee)
        {
            string dateCheckIn = "";
            bool isDateCheckIn = false;

            bool hasNoTeam = string.IsNullOrEmpty(attendee.TeamName);

            // The stored check-in time is Unix milliseconds, shown in local time with a fixed
            // en-US pattern giving month name, day, year and 12-hour time with AM/PM.
            if (attendee.CheckInDate != null)
            {
                dateCheckIn = "Latest check-in - "
                    + DateTimeOffset.FromUnixTimeMilliseconds((long)attendee.CheckInDate).ToLocalTime().ToString("MMMM dd, yyyy - h:mm tt", new CultureInfo("en-US"));
                isDateCheckIn = true;
            }

            ProductVariant productVariant = null;
            if (attendee.ProductVariantId != null)
            {
                using (var context = new ApplicationContext())
                {
                    productVariant = await AttendeesRepository.FindProductVariant((long)App.CurrentEventViewModel.ProductId, (long)attendee.ProductVariantId, context);
                }
            }

            // GetValueOrDefault turns a missing registrant or registration id into 0 here, whereas
            // BeforeCheckIn builds its item only when both ids are present.
            var checkInItemViewModel = new CheckInItemViewModel {
                AttendeeListInfo = attendee,
                ProductId = (long)App.CurrentEventViewModel.ProductId,
                ProductVariantId = attendee.ProductVariantId,
                CheckInStartDate = productVariant?.CheckInStartDate,
                CheckInEndDate = productVariant?.CheckInEndDate,
                RegistrantId = attendee.RegistrantId.GetValueOrDefault(),
                RegistrationId = attendee.RegistrationId.GetValueOrDefault(),
                Uuid = attendee.Uuid,
                BigName = attendee.FirstName + " " + attendee.LastName,
                FirstName = attendee.FirstName,
                LastName = attendee.LastName,
                Email = attendee.Email,
                Ticket = attendee.ProductVariantName,
                Team = App.CurrentCheckInViewModel.GetTeamName(attendee),
                TeamSettingsLocale = App.CurrentCheckInViewModel.GetTeamSettingsLocale(),
                TeamIsVisible = !hasNoTeam,
                LastCheckIn = dateCheckIn,
                LastCheckInIsVisible = isDateCheckIn,
                IsCheckIn = CheckInHelper.IsCheckedIn(attendee),
                Gender = "Male",
                DateBirth = new DateTime(1884, 3, 12).ToString("MM-dd-yyyy"),
                CurrentEventViewModel = App.CurrentEventViewModel,
                IsCheckinSynchronized = attendee.IsCheckinSynchronized,
                AttendeeListInfoId = attendee.AttendeeListInfoId,
                DeviceId = string.IsNullOrEmpty(App.DeviceName) ? "" : App.DeviceName,
                Bib = attendee.BibNumber,
                AttendeeListId = attendee.AttendeeListId,
                RegNum = attendee.RegistrationNumber,
                CheckInDate = attendee.CheckInDate
            };

            return checkInItemViewModel;
        }

		/// <summary>
		/// Order of gates: attendee found, ticket variant allowed, check-in window open, not
		/// already checked in on the same UTC day; only after all of them does BeforeCheckIn run.
		/// </summary>
		public async Task GoOnCheckIn()
        {
            if (!App.CurrentEventViewModel.ProductId.HasValue) return;

            IsLoad = true;
            // Set before the first await so scans arriving during the lookups are dropped; the
            // refusal paths below return without clearing it.
            App.IsInvalidQR = true;

            AttendeeListInfo attendee = null;
            using (var context = new ApplicationContext())
            {
                attendee = await AttendeesRepository.GetAttendeeListInfoAsync(App.CurrentEventViewModel.ProductId.Value, ResulScanQrStr, context);
            }

            if (attendee == null)
            {
                await ShowInvalidQRPopupAsync();
                return;
            }

            string checkInNotAvailableDescription = "";

            using (var context = new ApplicationContext())
            {
                ProductCheckInSettings productCheckInSettings = await _eventsRepository
                    .GetCheckInSettingsByProductIdAsync((long)App.CurrentEventViewModel.ProductId, context);

                // ProductVariantIds is a comma-separated list; a null settings row or null list
                // means no variant restriction applies.
                var productsVariantsId = productCheckInSettings?.ProductVariantIds?.Split(',');

                var productVariant = attendee.ProductVariantId == null ? null : await AttendeesRepository.FindProductVariant((long)App.CurrentEventViewModel.ProductId, (long)attendee.ProductVariantId, context);

                if (productsVariantsId != null && productsVariantsId.Any())
                {
                    // Entries are compared as exact strings against ProductVariantId.ToString(),
                    // so an id matches only if it is written the same way in the list.
                    if (Array.IndexOf(productsVariantsId, attendee.ProductVariantId.ToString()) == -1)
                    {
                        // AsEnumerable moves the id-array test into memory; the allowed variants'
                        // names are joined into the refusal text.
                        var allowedVariants = context.ProductVariantProps.Where(pv => pv.ProductId == App.CurrentEventViewModel.ProductId).AsEnumerable()
                            .Where(pv => Array.IndexOf(productsVariantsId, pv.ProductVariantId.ToString()) > -1);
                        var names = string.Join(", ", allowedVariants.Select(pv => pv.Name));

                        checkInNotAvailableDescription = string.Format(AppResources.CheckInNotAvailableForThisTicketDueItIsNotOneOfAllowed,  productVariant?.Name, names);
                    }
                }
            }

            // A variant refusal ends the flow before the item model is built, so
            // App.CurrentCheckInItemViewModel keeps its earlier value.
            if (!string.IsNullOrWhiteSpace(checkInNotAvailableDescription))
            {
                await PushCheckInNotAvailableAsync(checkInNotAvailableDescription);
                IsLoad = false;
                return;
            }
             
            // Replaced again in BeforeCheckIn when the attendee has both registration ids;
            // otherwise this model is the one ContinueCheckIn sends.
            App.CurrentCheckInItemViewModel = await MapAttendeeListInfoInCheckInItemViewModel(attendee);

            // With no variant, or a variant with neither bound, the window test is skipped and
            // only the same-day check applies.
            if (App.CurrentCheckInItemViewModel.CheckInStartDate != null || App.CurrentCheckInItemViewModel.CheckInEndDate != null)
            {
                var unixDateTimeOffsetNow = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                // Bounds and now are Unix milliseconds; a comparison with a null bound is false,
                // so this branch needs both bounds, e.g. start 1000, end 5000 and now 3000 passes.
                if ((App.CurrentCheckInItemViewModel.CheckInStartDate <= unixDateTimeOffsetNow && App.CurrentCheckInItemViewModel.CheckInEndDate >= unixDateTimeOffsetNow))
                {
                    await BeforeCheckIn(attendee);
                    return;
                }
                else if (App.CurrentCheckInItemViewModel.CheckInStartDate > unixDateTimeOffsetNow)
                {
                    // The window start is shown in local time under a fixed en-US culture, with
                    // the local time zone name in force on that date passed alongside.
                    checkInNotAvailableDescription = string.Format(new CultureInfo("en-US"),
                        AppResources.CheckInNotAvailableForThisTicketUntilTimeWithTimeZoneOnDate,
                        DateTimeOffset.FromUnixTimeMilliseconds((long)App.CurrentCheckInItemViewModel.CheckInStartDate).ToLocalTime(),
                        CheckInHelper.LocalTimeZoneName((long)App.CurrentCheckInItemViewModel.CheckInStartDate));
                }
                else if (App.CurrentCheckInItemViewModel.CheckInEndDate < unixDateTimeOffsetNow)
                {
                    checkInNotAvailableDescription = string.Format(new CultureInfo("en-US"),
                        AppResources.CheckInNotAvailableForThisAttendeeEndedAtTimeWithTimeZoneOnDate,
                        DateTimeOffset.FromUnixTimeMilliseconds((long)App.CurrentCheckInItemViewModel.CheckInEndDate).ToLocalTime(),
                        CheckInHelper.LocalTimeZoneName((long)App.CurrentCheckInItemViewModel.CheckInEndDate));
                }

                // A window with only one bound that has not been crossed leaves no reason to
                // refuse, so the check-in goes ahead as in the list.
                if (string.IsNullOrWhiteSpace(checkInNotAvailableDescription))
                {
                    await BeforeCheckIn(attendee);
                    return;
                }

                await PushCheckInNotAvailableAsync(checkInNotAvailableDescription);
                IsLoad = false;
                return;
            }

			// A repeat check-in is treated as a double only when the stored status is exactly
			// "CHECKEDIN" and a check-in time exists.
			if(App.CurrentCheckInItemViewModel.CheckInDate != null
				&& attendee.CheckinStatusType == "CHECKEDIN")
			{
				// DateTime of an offset-zero value is the UTC clock time, so both sides are UTC
				// calendar days; a check-in at 23:30 UTC and a scan at 00:10 UTC the next day
				// counts as a new day.
				var date = DateTimeOffset.FromUnixTimeMilliseconds((long)App.CurrentCheckInItemViewModel.CheckInDate).DateTime;
				var now = DateTimeOffset.UtcNow;
				if(now.Year == date.Year && now.Month == date.Month && now.Day == date.Day)
				{
					await PopupNavigation.Instance.PushAsync(new DoubleCheckInPopup(App.CurrentCheckInItemViewModel));
					return;
				}
			}

            await BeforeCheckIn(attendee);
        }

        /// <summary>
        /// Subscribes to the popup's Status message before pushing it, so a reply from the popup
        /// cannot arrive before the handler exists.
        /// </summary>
        private async Task PushCheckInNotAvailableAsync(string description)
        {
            var popup = new CheckInNotAvailable(description);

            MessagingCenter.Subscribe<CheckInNotAvailableViewModel, bool>(this, "Status", async (sender, arg) =>
            {
                // The guard drops a second Status message that arrives while the first is still
                // popping.
                if (!isInNotAvailableClick)
                {
                    isInNotAvailableClick = true;

                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                        await PopupNavigation.Instance.PopAsync();

                    // Unsubscribing after the pop keeps later popups from triggering this handler;
                    // each call registers a fresh one.
                    MessagingCenter.Unsubscribe<CheckInNotAvailableViewModel, bool>(this, "Status");

                    isInNotAvailableClick = false;
                }
            });

            await PopupNavigation.Instance.PushAsync(popup);
        }

		/// <summary>
		/// Async void because it is queued through Device.BeginInvokeOnMainThread; registration
		/// details, attendee number and waiver are checked in that order, and the first flag set
		/// opens its page instead of sending.
		/// </summary>
		private async void ContinueCheckIn()
		{
			if (App.IsRegDetail)
			{
				await MakePushModalAsync(PageConstants.Pages.AttendeeInformation);
				IsScan = IsLoad = false;
				return;
			}

			if (App.IsAttendyNum)
			{
				await MakePushModalAsync(PageConstants.Pages.AttendeeId);
				// Sent after the attendee-number page is pushed so listeners can restart the
				// camera.
				MessagingCenter.Send(this, "ReloadCamera");
				IsScan = IsLoad = false;
				return;
			}

			if (App.IsWaiverSign)
			{
				await MakePushModalAsync(PageConstants.Pages.Waiver);
				IsScan = IsLoad = false;
				return;
			}

			// A single request built from the current item model; signature comes only as a URL,
			// and no check-in email is requested.
			var checkInRequests = new List<CheckInRequest>() {
				new CheckInRequest {
					ErrorMessage = null,
					Uuid = App.CurrentCheckInItemViewModel.Uuid,
					RegistrantId = App.CurrentCheckInItemViewModel.RegistrantId,
					SignatureImageUrl = App.CurrentCheckInItemViewModel.SignatureImageUrl,
					SignatureImageBase64 = null,
					DeviceId = string.IsNullOrEmpty(App.DeviceName) ? "" : App.DeviceName,
					CheckinEmailRequested = false,
					BibNumber = App.CurrentCheckInItemViewModel.Bib
				}
			};

			DataLoadStatus dataLoadStatus = await CheckInHelper.SendCheckIn(checkInRequests);
			var isOK = (dataLoadStatus == DataLoadStatus.OK);
			// On Unauthorized the method returns with IsScan, IsLoad and App.IsInvalidQR left as
			// they were.
			if (dataLoadStatus == DataLoadStatus.Unauthorized)
			{
				return;
			}

			// The device vibrates for one second for every other status, including failures, while
			// the success popup below appears only for OK or Local.
			if (CrossVibrate.Current.CanVibrate)
				CrossVibrate.Current.Vibration(TimeSpan.FromSeconds(1));
			if (isOK || dataLoadStatus == DataLoadStatus.Local)
				await PopupNavigation.Instance.PushAsync(new CheckInSuccessPopup());

			// Reopens scanning by letting ScanResult accept codes again.
			App.IsInvalidQR = false;

			IsScan = false;
			IsLoad = false;
		}

		/// <summary>
		/// Rebuilds the item model only when the attendee has both registrant and registration ids;
		/// otherwise the one set by GoOnCheckIn is kept, and ContinueCheckIn runs either way.
		/// </summary>
		private async Task BeforeCheckIn(AttendeeListInfo attendee)
        {
            var checkInDateString = "";
            var IsCheckInDate = false;

            bool hasNoTeam = string.IsNullOrEmpty(attendee.TeamName);

            if (attendee.CheckInDate != null)
            {
                checkInDateString = "Latest check-in - "
                    + DateTimeOffset.FromUnixTimeMilliseconds((long)attendee.CheckInDate).ToLocalTime().ToString("MMMM dd, yyyy - h:mm tt", new CultureInfo("en-US"));
                IsCheckInDate = true;
            }

            ProductVariant productVariant = null;

            if (attendee.RegistrantId != null && attendee.RegistrationId != null)
            {
                if (attendee.ProductVariantId != null)
                {
                    using (var context = new ApplicationContext())
                    {
                        productVariant = await AttendeesRepository.FindProductVariant((long)App.CurrentEventViewModel.ProductId, (long)attendee.ProductVariantId, context);
                    }
                }

                App.CurrentCheckInItemViewModel = new CheckInItemViewModel
                {
                    AttendeeListInfo = attendee,
                    AttendeeListInfoId = attendee.AttendeeListInfoId,
                    ProductId = (long)App.CurrentEventViewModel.ProductId,
                    ProductVariantId = attendee.ProductVariantId,
                    CheckInStartDate = productVariant?.CheckInStartDate,
                    CheckInEndDate = productVariant?.CheckInEndDate,
                    RegistrantId = (long)attendee.RegistrantId,
                    RegistrationId = (long)attendee.RegistrationId,
                    Uuid = attendee.Uuid,
                    BigName = attendee.FirstName + " " + attendee.LastName,
                    FirstName = attendee.FirstName,
                    LastName = attendee.LastName,
                    Email = attendee.Email,
                    Ticket = attendee.ProductVariantName,
                    Team = App.CurrentCheckInViewModel.GetTeamName(attendee),
                    TeamSettingsLocale = App.CurrentCheckInViewModel.GetTeamSettingsLocale(),
                    TeamIsVisible = !hasNoTeam,
                    LastCheckIn = checkInDateString,
                    LastCheckInIsVisible = IsCheckInDate,
                    IsCheckIn = CheckInHelper.IsCheckedIn(attendee),
                    Gender = "Male",
                    DateBirth = new DateTime(1884, 3, 12).ToString("MM-dd-yyyy"),
                    CurrentEventViewModel = App.CurrentEventViewModel,
                    IsCheckinSynchronized = attendee.IsCheckinSynchronized,
                    DeviceId = string.IsNullOrEmpty(App.DeviceName) ? "" : App.DeviceName,
                    Bib = attendee.BibNumber,
                    AttendeeListId = attendee.AttendeeListId,
                    RegNum = attendee.RegistrationNumber,
                    CheckInDate = attendee.CheckInDate
                };
            }

            // ContinueCheckIn is queued on the main thread and not awaited, so this task finishes
            // before the check-in is sent.
            Device.BeginInvokeOnMainThread(ContinueCheckIn);
        }

        /// <summary>
        /// Opens the given page modally with no source page recorded.
        /// </summary>
        private async Task MakePushModalAsync(PageConstants.Pages page)
        {
            await NavigationService.PushAsync(new NavigationPushInfo
            {
                From = PageConstants.Pages.None,
                To = page,
                Mode = NavigationMode.Modal
            });
        }

        /// <summary>
        /// Raises App.IsInvalidQR, refills the item model from the stored code, then replaces the
        /// scan modal with the attendee profile page.
        /// </summary>
        public async void GoOnAttendeeProfile()
        {
			if (App.CurrentEventViewModel.ProductId.HasValue)
			{
				using (var context = new ApplicationContext())
				{
					App.IsInvalidQR = true;

					var attendee = await AttendeesRepository.GetAttendeeListInfoAsync(App.CurrentEventViewModel.ProductId.Value, ResulScanQrStr, context);

					var checkInDateString = "";
					var IsCheckInDate = false;

					bool hasNoTeam = string.IsNullOrEmpty(attendee.TeamName);

					if (attendee.CheckInDate != null)
					{
						checkInDateString = "Latest check-in - "
							+ DateTimeOffset.FromUnixTimeMilliseconds((long)attendee.CheckInDate).ToLocalTime().ToString("MMMM dd, yyyy - h:mm tt", new CultureInfo("en-US"));
						IsCheckInDate = true;
					}

					// Without both registration ids the item model is not rebuilt and the profile
					// page gets the previous App.CurrentCheckInItemViewModel.
					if (attendee.RegistrantId != null && attendee.RegistrationId != null)
					{
						ProductVariant productVariant = null;

						if (attendee.ProductVariantId != null)
						{
							productVariant = await AttendeesRepository.FindProductVariant((long)App.CurrentEventViewModel.ProductId, (long)attendee.ProductVariantId, context);
						}

						App.CurrentCheckInItemViewModel = new CheckInItemViewModel
						{
							AttendeeListInfo = attendee,
							ProductId = (long)App.CurrentEventViewModel.ProductId,
							ProductVariantId = attendee.ProductVariantId,
							CheckInStartDate = productVariant?.CheckInStartDate,
							CheckInEndDate = productVariant?.CheckInEndDate,
							RegistrantId = (long)attendee.RegistrantId,
							RegistrationId = (long)attendee.RegistrationId,
							Uuid = attendee.Uuid,
							BigName = attendee.FirstName + " " + attendee.LastName,
							FirstName = attendee.FirstName,
							LastName = attendee.LastName,
							Email = attendee.Email,
							Ticket = attendee.ProductVariantName,
							Team = App.CurrentCheckInViewModel.GetTeamName(attendee),
							TeamSettingsLocale = App.CurrentCheckInViewModel.GetTeamSettingsLocale(),
							TeamIsVisible = !hasNoTeam,
							LastCheckIn = checkInDateString,
							LastCheckInIsVisible = IsCheckInDate,
							IsCheckIn = CheckInHelper.IsCheckedIn(attendee),
							Gender = "Male",
							DateBirth = new DateTime(1884, 3, 12).ToString("MM-dd-yyyy"),
							CurrentEventViewModel = App.CurrentEventViewModel,
							IsCheckinSynchronized = attendee.IsCheckinSynchronized,
							DeviceId = string.IsNullOrEmpty(App.DeviceName) ? "" : App.DeviceName,
							CheckInDate = attendee.CheckInDate
						};
					}
				}
			}

			// The torch is turned off before the scan page closes.
			IsTorch = false;
			await NavigationService.PopModalAsync(false);
			await NavigationService.PushAsync(new NavigationPushInfo
			{
				From = PageConstants.Pages.CheckIn,
				To = PageConstants.Pages.AttendeeProfile,
				Mode = NavigationMode.Normal
			});
		}

	}
}
