/*
 * Holds the app-wide state for the check-in app: static slots for the current view models and
 * flags, font sizes scaled to the device and exposed for binding, and the connection status.
 * OnStart wires up connectivity tracking, resolves the navigation service and user repository,
 * starts App Center, sizes the fonts and shows the splash page. ValidateAuthTokenAsync and
 * LogoutAsync then choose between the host events page and the sign-in page. When the device goes
 * from offline to online, UpdateAsync runs in the background and sends locally stored check-ins
 * (one at a time, with their related product quantities) and check-outs (in one batch) to the
 * server.
 */
using EventCheckIn.Constants;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.Models.Attendees.RelatedProduct;
using EventCheckIn.DAL.Models.Attendees.Registrant;
using EventCheckIn.DAL.ViewModels;
using EventCheckIn.DAL.ViewModels.Attendees;
using EventCheckIn.DAL.ViewModels.CheckIns;
using EventCheckIn.DAL.ViewModels.FulfilledQuantity;
using EventCheckIn.Helpers;
using EventCheckIn.Interfaces;
using EventCheckIn.Models;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Rest;
using EventCheckIn.ViewModels;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace EventCheckIn
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class App : Application, INotifyPropertyChanged
    {
		public static Task<int> TaskInt;

		/// <summary>
		/// Backing fields for the bindable sizes that SetFontSize fills once at start. Each Fss
		/// value equals its matching Fs value except on the Android screens singled out there,
		/// where it is smaller.
		/// </summary>
		private double _fs12;
		private double _fs14;
		private double _fs15; 
		private double _fss15;
		private double _fs17;
		private double _fss17;
		private double _fs20;
		private double _fss20;
		private double _fs25;
		private double _buttonHeight;
		/// <summary>
		/// Static, so the count is shared app-wide. It is written only by the
		/// CountOfUnsyncedCheckIns setter, which drops the value when no check-in view model
		/// exists.
		/// </summary>
		private static int _countOfUnsyncedCheckIns;
		private static bool _isWaiverSign;
		private bool _isMenuActive;
		/// <summary>
		/// Static, although it is exposed through the instance property IsConnected. It stays false
		/// until OnStart reads the real state.
		/// </summary>
		static bool _isConnected = false;
		private readonly DependencyLocator _dependencyLocator;
		private readonly IAuthApiService _authApiService;
		private IUserRepository _userRepository;
		public static RequestFulfilledQuantityList CurrentRequestFulfilledQuantityList { get; set; }
        public static bool IsNowEvent { get; set; }
        public static bool IsAfterEvent { get; set; }
        public static bool IsInvalidQR { get; set; }
        public static bool IsFirstSetup { get; set; }
		public static bool IsMenu { get; set; }
		public static bool IsNoWaiverOnThisEvent { get; set; }
		public static bool IsAfterQR { get; set; }
		public static INavigationService NavigationService { get; set; }
        public static MenuViewModel CurrentMenuViewModel { get; set; }
        public static EventViewModel CurrentEventViewModel { get; set; }
        public static CheckInItemViewModel CurrentCheckInItemViewModel { get; set; }
        public static CheckInViewModel CurrentCheckInViewModel { get; set; }
        public static AttendeeDetailsDto CurrentAttendeeDetails { get; set; }
        public static HostEventsViewModel CurrentHostEventsViewModel { get; set; }
        public static EventSetupViewModel CurrentEventSetupViewModel { get; set; }
        public static OrganizationViewModel CurrentOrganization { get; set; }
        public static ScanChekInViewModel CurrentScanChekInViewModel { get; set; }
        public static string DeviceName { get; set; }
        public static bool IsFirstLogIn { get; set; }
        public static App Current { get; private set; }
        public static bool IsDoubleCheckin { get; set; }
        public static bool IsChangeEventClicked { get; set; }
        public static bool IsCheckOutPopupShow { get; set; }
		public double Fs12
		{
			get => _fs12;
			set
			{
				_fs12 = value;
				OnPropertyChanged(nameof(Fs12));
			}
		}

		public double Fs14
		{
			get => _fs14;
			set
			{
				_fs14 = value;
				OnPropertyChanged(nameof(Fs14));
			}
		}

		public double Fs15
		{
			get => _fs15;
			set
			{
				_fs15 = value;
				OnPropertyChanged(nameof(Fs15));
			}
		}

		public double Fss15
		{
			get => _fss15;
			set
			{
				_fss15 = value;
				OnPropertyChanged(nameof(Fss15));
			}
		}

		public double Fs17
		{
			get => _fs17;
			set
			{
				_fs17 = value;
				OnPropertyChanged(nameof(Fs17));
			}
		}

		public double Fss17
		{
			get => _fss17;
			set
			{
				_fss17 = value;
				OnPropertyChanged(nameof(Fss17));
			}
		}

		public double Fs20
		{
			get => _fs20;
			set
			{
				_fs20 = value;
				OnPropertyChanged(nameof(Fs20));
			}
		}

		public double Fss20
		{
			get => _fss20;
			set
			{
				_fss20 = value;
				OnPropertyChanged(nameof(Fss20));
			}
		}

		public double Fs25
		{
			get => _fs25;
			set
			{
				_fs25 = value;
				OnPropertyChanged(nameof(Fs25));
			}
		}

		public double ButtonHeight
		{
			get => _buttonHeight;
			set
			{
				_buttonHeight = value;
				OnPropertyChanged(nameof(ButtonHeight));
			}
		}

		/// <summary>
		/// While IsNoWaiverOnThisEvent is true, any write stores false, so IsNoWaiverOnThisEvent
		/// must be set first. Clearing that flag later does not bring back an earlier true value.
		/// </summary>
		public static bool IsWaiverSign
		{
			get => _isWaiverSign;
			set
			{
				if (IsNoWaiverOnThisEvent)
				{
					_isWaiverSign = false;
					return;
				}

				_isWaiverSign = value;
			}
		}

        public static bool IsAttendyNum { get; set; }

        public static bool IsRegDetail { get; set; }

		public bool IsMenuActive
		{
			get => _isMenuActive;
			set
			{
				_isMenuActive = value;
				OnPropertyChanged(nameof(IsMenuActive));
			}
		}

		/// <summary>
		/// The setter stores the value only when CurrentCheckInViewModel exists, and then mirrors
		/// it onto that view model. With no view model, a write such as the reset to 0 in
		/// UpdateAsync leaves the old count in place.
		/// </summary>
		public static int CountOfUnsyncedCheckIns
		{
			get => _countOfUnsyncedCheckIns;
			internal set
			{
				if (CurrentCheckInViewModel != null)
				{
					CurrentCheckInViewModel.CountOfUnsyncedCheckIns = value;
					_countOfUnsyncedCheckIns = value;
				}
			}
		}

        public static bool IsScanPageNow { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The page switch is queued on the UI thread, so IsScanPageNow is already false before the
        /// navigation actually runs.
        /// </summary>
        public static void GoOnCheckInPage()
		{
			Device.BeginInvokeOnMainThread(() => { NavigationService
				.SetMainMasterDetailPage(PageConstants.Pages.Menu, PageConstants.Pages.CheckIn); });

			IsScanPageNow = false;
		}

        /// <summary>
        /// Also copies the value to CurrentCheckInViewModel.IsNetwork when that view model exists,
        /// then raises the change for bindings.
        /// </summary>
        public bool IsConnected
		{
			get => _isConnected;
			set
			{
				_isConnected = value;

				if (CurrentCheckInViewModel != null)
				{

					CurrentCheckInViewModel.IsNetwork = value;
				}
				OnPropertyChanged("IsConnected");
			}
		}

		/// <summary>
		/// Captured when the App instance is built. OnConnectivityChanged compares against it to
		/// spot an offline-to-online transition, then replaces it with the new state.
		/// </summary>
		private bool _lastIsConnected = ConnectivityHelper.Current.IsConnected;

		/// <summary>
		/// DependencyLocator is built before any Resolve call, and Current is assigned last, so it
		/// stays null until the services are in place.
		/// </summary>
		public App()
		{
			InitializeComponent();
			IsFirstSetup = true;
			IsMenuActive = true;

			_dependencyLocator = new DependencyLocator(new DependencyBuilder());
			_authApiService = DependencyLocator.Resolve<IAuthApiService>();

			Current = this;
		}
		/// <summary>
		/// Both overloads forward to App Center Analytics, which OnStart starts along with Crashes.
		/// </summary>
		public static void TrackEvent(string eventName, IDictionary<string, string> request) => Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, request);
		public static void TrackEvent(string eventName) => Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName);

		public static List<RelatedProductMapString> RelatedProductMapStringsArr { get; set; }

		public static bool IsStart { get; set; }

		/// <summary>
		/// Order matters here. The connection state is read before subscribing to changes,
		/// NavigationService is initialized with this App before any page is set, and SetFontSize
		/// runs before the splash page so the bound sizes already hold values.
		/// </summary>
		protected override void OnStart()
        {
			IsConnected = ConnectivityHelper.Current.IsConnected;
			ConnectivityHelper.Current.ConnectivityChanged += OnConnectivityChanged;

			_userRepository = DependencyLocator.Resolve<IUserRepository>();
			NavigationService = DependencyLocator.Resolve<INavigationService>();


			NavigationService.Initialize(this);

			// Handle when your app starts
			Microsoft.AppCenter.AppCenter.Start(Device.RuntimePlatform == "iOS" ? "<ios-appcenter-secret>" : "<android-appcenter-secret>",
				typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));

			IsStart = true;
            SetFontSize();
			NavigationService.SetPageWithoutMasterDetail(PageConstants.Pages.Splash);
		}

		/// <summary>
		/// Checks the stored token only when online. Offline, AuthApiService.IsSignIn keeps
		/// whatever value it had, and that value alone picks the next page. On HTTP 200 the local
		/// user record for AuthApiService.UserId is loaded to fill CurrentUser and DeviceName; any
		/// other status marks the user as signed out.
		/// </summary>
		public async Task ValidateAuthTokenAsync()
		{
			if (IsConnected)
			{
				var statusCode = await _authApiService.ValidateAuthToken();
				var statusCodeState = statusCode == HttpStatusCode.OK;

                if (statusCodeState)
                {
                    AuthApiService.IsSignIn = true;
                    using (var context = new ApplicationContext())
                    {
                        var user = await _userRepository.GetAsync(AuthApiService.UserId, context);
						if (user != null)
						{
							AuthApiService.CurrentUser = _userRepository.RevertMap(user);
							// DeviceName falls back to the e-mail address when the user has none.
							// Check-in and check-out requests send it as DeviceId.
							DeviceName = string.IsNullOrEmpty(user.DeviceName) ? user.Email : user.DeviceName;
						}
					}
                }

				AuthApiService.IsSignIn = statusCodeState;
			}

			// Navigation runs on the UI thread: HostEvents when signed in, Auth otherwise.
			Device.BeginInvokeOnMainThread(() =>
			{
				NavigationService.SetPageWithoutMasterDetail(AuthApiService.IsSignIn
				? PageConstants.Pages.HostEvents
				: PageConstants.Pages.Auth);
			});
		}

		/// <summary>
		/// Offline, the server call is skipped and the status stays OK, so logout proceeds locally;
		/// a 401 is also treated as already logged out. Any other status keeps all local state, yet
		/// the finally block still shows the sign-in page, as it does when an exception is thrown.
		/// </summary>
		public async Task LogoutAsync()
		{
			try
			{
				var statusCode = HttpStatusCode.OK;

				if (ConnectivityHelper.Current.IsConnected)
				{
					statusCode = await _authApiService.LogoutAsyncSpecial();
				}
				if (statusCode == HttpStatusCode.OK || statusCode == HttpStatusCode.Unauthorized)
				{
					AuthApiService.UserId = 0;

					// Local sign-out runs in this order: cookies in the cookie service, then the
					// stored cookie and organization rows, then the cached view models, then all
					// stored users. A failure while clearing the database rows is ignored, so the
					// remaining steps still run.
					await DependencyLocator.CookieService.DeleteAllCookiesAsync();

                    try
                    {
                        using (var context = new ApplicationContext())
                        {
                            context.RemoveRange(context.LocalCookiesProp);
                            context.RemoveRange(context.OrgsProp);
                            await context.SaveChangesAsync();
                        }
                    }
                    catch (Exception)
                    {

                    }

                    CurrentAttendeeDetails = null;
                    CurrentCheckInItemViewModel = null;
                    CurrentCheckInViewModel = null;
                    CurrentEventViewModel = null;
                    CurrentHostEventsViewModel = null;
                    CurrentEventSetupViewModel = null;
                    CurrentOrganization = null;
                    CurrentRequestFulfilledQuantityList = null;

                    await _userRepository.DeleteAllUsersAsync();
				}
			}
			catch (Exception)
			{

			}
			finally
			{
				NavigationService.SetPageWithoutMasterDetail(PageConstants.Pages.Auth);
			}
		}

		public static void DebugWrite(string str)
		{
		}

		/// <summary>
		/// Picks bindable font sizes and button height from the platform, the density value, the
		/// idiom and, on Android, the screen size. Tablets get larger values, mostly twice the
		/// phone size, and phones always get ButtonHeight 48. Example: an Android phone reporting
		/// 640 gets Fs12 14 and Fs20 26, while a tablet at 640 gets 28, 52 and ButtonHeight 100.
		/// </summary>
		private void SetFontSize()
		{
			var densityBucket = DependencyService.Get<IDeviceScreenInfo>().GetDPI();
			var deviceType = Device.Idiom;
			var height = DependencyService.Get<IDeviceScreenInfo>().GetHeight();
            var width = DependencyService.Get<IDeviceScreenInfo>().GetWidth();


			if (Device.RuntimePlatform == "Android")
			{
				//120 – 213
				if (densityBucket >= 120 && densityBucket <= 213)
				{
					// Low-density range, 120 through 213 inclusive. Exactly 640 gets the largest
					// set, and every other value, such as 320, 480 or 534, gets the default set.
					Fs12 = deviceType == TargetIdiom.Phone ? 8 : 16;
					Fs14 = deviceType == TargetIdiom.Phone ? 10 : 16;
					Fs15 = deviceType == TargetIdiom.Phone ? 11 : 22;
					Fs17 = deviceType == TargetIdiom.Phone ? 13 : 26;
					Fs20 = deviceType == TargetIdiom.Phone ? 16 : 32;
					Fs25 = deviceType == TargetIdiom.Phone ? 21 : 42;
					ButtonHeight = deviceType == TargetIdiom.Phone ? 48 : 60;
				}
				else if (densityBucket == 640)
				{
					Fs12 = deviceType == TargetIdiom.Phone ? 14 : 28;
					Fs14 = deviceType == TargetIdiom.Phone ? 18 : 36;
					Fs15 = deviceType == TargetIdiom.Phone ? 19 : 38;
					Fs17 = deviceType == TargetIdiom.Phone ? 22 : 44;
					Fs20 = deviceType == TargetIdiom.Phone ? 26 : 52;
					Fs25 = deviceType == TargetIdiom.Phone ? 33 : 66;
					ButtonHeight = deviceType == TargetIdiom.Phone ? 48 : 100;
				}
				else
				{
					Fs12 = deviceType == TargetIdiom.Phone ? 12 : 24;
					Fs14 = deviceType == TargetIdiom.Phone ? 14 : 28;
					Fs15 = deviceType == TargetIdiom.Phone ? 15 : 30;
					Fs17 = deviceType == TargetIdiom.Phone ? 17 : 34;
					Fs20 = deviceType == TargetIdiom.Phone ? 20 : 40;
					Fs25 = deviceType == TargetIdiom.Phone ? 25 : 50;
					ButtonHeight = deviceType == TargetIdiom.Phone ? 48 : 80;
				}

				// A density of 534, or a 1440 by 2560 screen at 320, gets smaller Fss sizes, for
				// example Fss15 9 on a phone against Fs15 15. Elsewhere the Fss values copy Fs,
				// which relies on the Fs values having been assigned just above.
				if (densityBucket == 534 || (width == 1440 && height == 2560 && densityBucket == 320))
				{
					Fss15 = deviceType == TargetIdiom.Phone ? 9 : 18;
					Fss17 = deviceType == TargetIdiom.Phone ? 11 : 22;
					Fss20 = deviceType == TargetIdiom.Phone ? 14 : 28;
				}
				else
				{
					Fss15 = Fs15;
					Fss17 = Fs17;
					Fss20 = Fs20;
				}
			}
			else
			{
				// On other platforms, a density value of exactly 1 selects the small set and any
				// other value gets the default set. Tablets get ButtonHeight 100 in both cases.
				if (densityBucket == 1)
				{
					Fs12 = deviceType == TargetIdiom.Phone ? 8 : 16;
					Fs14 = deviceType == TargetIdiom.Phone ? 10 : 16;
					Fs15 = deviceType == TargetIdiom.Phone ? 11 : 22;
					Fs17 = deviceType == TargetIdiom.Phone ? 13 : 26;
					Fs20 = deviceType == TargetIdiom.Phone ? 16 : 32;
					Fs25 = deviceType == TargetIdiom.Phone ? 21 : 42;
					Fss15 = Fs15;
					Fss17 = Fs17;
					Fss20 = Fs20;
					ButtonHeight = deviceType == TargetIdiom.Phone ? 48 : 100;
				}
				else
				{
					Fs12 = deviceType == TargetIdiom.Phone ? 12 : 24;
					Fs14 = deviceType == TargetIdiom.Phone ? 14 : 28;
					Fs15 = deviceType == TargetIdiom.Phone ? 15 : 30;
					Fs17 = deviceType == TargetIdiom.Phone ? 17 : 34;
					Fs20 = deviceType == TargetIdiom.Phone ? 20 : 40;
					Fs25 = deviceType == TargetIdiom.Phone ? 25 : 50;
					Fss15 = Fs15;
					Fss17 = Fs17;
					Fss20 = Fs20;
					ButtonHeight = deviceType == TargetIdiom.Phone ? 48 : 100;
				}
			}
		}

		/// <summary>
		/// Raises the PropertyChanged event declared in this class. The Fs, Fss, ButtonHeight,
		/// IsMenuActive and IsConnected setters call it to update bindings.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// On an offline-to-online change, IsConnected is set first and UpdateAsync is started on
		/// the thread pool without being awaited, so its exceptions are not observed here. The last
		/// state is then stored and IsConnected set again, which raises PropertyChanged a second
		/// time on that transition.
		/// </summary>
		private void OnConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
		{
			var isConnected = ConnectivityHelper.Current.IsConnected;

			if (!_lastIsConnected && isConnected)
			{
				IsConnected = isConnected;

				var _ = Task.Run(async () =>
				{
					await UpdateAsync();
				});
			}

			_lastIsConnected = isConnected;

			IsConnected = isConnected;
		}

		/// <summary>
		/// Does nothing unless an event is selected. Reads the local CHECKEDIN and CHECKEDOUT
		/// attendee lists. When either has entries, it passes the event id and true to
		/// IEventsRepository.UpdateAsync, sends check-ins before check-outs, then resets the
		/// unsynced count.
		/// </summary>
		public async Task UpdateAsync()
		{
			var eventId = CurrentEventViewModel?.ProductId;

			if (eventId.HasValue)
			{
				var attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();

				IEnumerable<AttendeeListInfo> checkedIns;
				IEnumerable<AttendeeListInfo> checkedOuts;

				using (var context = new ApplicationContext())
				{
					checkedIns = await attendeesRepository.GetAttendeeListInfosAsync("CHECKEDIN", false, context);
					checkedOuts = await attendeesRepository.GetAttendeeListInfosAsync("CHECKEDOUT", false, context);
				}

				// A null result counts as empty, so a missing list skips its sync pass.
				var checkedInsIsNotEmpty = checkedIns?.Any() ?? false;
				var checkedOutsIsNotEmpty = checkedOuts?.Any() ?? false;

				if (checkedInsIsNotEmpty || checkedOutsIsNotEmpty)
				{
					var eventsRepository = DependencyLocator.Resolve<IEventsRepository>();

					using (var context = new ApplicationContext())
					{
						await eventsRepository.UpdateAsync(eventId.Value, true, context);
					}

					if (checkedInsIsNotEmpty)
					{
						await SyncCheckedInAttendeeListInfosAsync(checkedIns, attendeesRepository);
					}

					if (checkedOutsIsNotEmpty)
					{
						await SyncCheckedOutAttendeeListInfosAsync(checkedOuts);
					}

					// The count is reset after both passes whatever each item's outcome, and the
					// reset only takes effect when CurrentCheckInViewModel exists.
					CountOfUnsyncedCheckIns = 0;
				}
			}
		}

		/// <summary>
		/// Sends each checked-in attendee in its own request. An exception from the check-in leaves
		/// the status Empty, which skips that attendee's related products; only an OK status sends
		/// them, and an exception from that second call is not caught here.
		/// </summary>
		private async Task SyncCheckedInAttendeeListInfosAsync(IEnumerable<AttendeeListInfo> attendeeListInfos, IAttendeesRepository attendeesRepository)
		{
			var invoiceApiService = DependencyLocator.Resolve<IInvoiceApiService>();

			foreach (var attendeeListInfo in attendeeListInfos)
			{
				var dataLoadStatus = DataLoadStatus.Empty;

				try
				{
					dataLoadStatus = await SyncCheckedInAttendeeListInfoAsync(attendeeListInfo, attendeesRepository);
				}
				catch (Exception)
				{

				}

				if (dataLoadStatus == DataLoadStatus.OK)
				{
					await SyncRelatedProductMapsAsync(attendeeListInfo, invoiceApiService);
				}
			}
		}

		private static async Task<DataLoadStatus> SyncCheckedInAttendeeListInfoAsync(AttendeeListInfo attendeeListInfo, IAttendeesRepository attendeesRepository)
		{
			// The check-in record must match both the registrant and this attendee list entry. If
			// none matches, the signature is null and the waiver list passed to the mapper is
			// null.
			var registrantCheckIn = attendeeListInfo.RegistrantCheckIns?
				.FirstOrDefault(x => x.RegistrantId == attendeeListInfo.RegistrantId && x.AttendeeListInfoId == attendeeListInfo.AttendeeListInfoId);
			var signedWaivers = registrantCheckIn?.SignedWaivers?.ToList();

			// Waiver ids are cleared before mapping, so the request carries the waivers with no
			// Id.
			signedWaivers?.ForEach(x => x.Id = null);

			var checkInRequest = new CheckInRequest
			{
				Uuid = attendeeListInfo.Uuid,
				RegistrantId = attendeeListInfo.RegistrantId,
				SignatureImageUrl = attendeeListInfo.SignatureImageUrl,
				SignatureImageBase64 = registrantCheckIn?.SignatureImageBase64,
				DeviceId = string.IsNullOrEmpty(DeviceName) ? "" : DeviceName,
				BibNumber = attendeeListInfo.BibNumber,
				SignedWaivers = attendeesRepository.RevertMapSignedWaivers(signedWaivers),
				CheckinEmailRequested = false
			};

			var signatureImageBase64 = checkInRequest.SignatureImageBase64;

			if (!string.IsNullOrWhiteSpace(signatureImageBase64))
			{
				checkInRequest.SignatureImageBase64 = string.Concat(signatureImageBase64.Substring(0, 10), "...");
			}

			checkInRequest.SignatureImageBase64 = signatureImageBase64;

			// Wrapped in a one-entry dictionary because CheckInHelper.SendCheckIn takes a map from
			// attendee to request; its DataLoadStatus is returned unchanged.
			return await CheckInHelper.SendCheckIn(new Dictionary<AttendeeListInfo, CheckInRequest> { { attendeeListInfo, checkInRequest } });
		}

		/// <summary>
		/// Flattens the quantity strings of every related product map into one list and sends it in
		/// a single bulk update. Returns early when the maps are null or empty. OrderLineId must
		/// have a value, since .Value throws otherwise, and FulfilledQuantity is cast to int.
		/// </summary>
		private static async Task SyncRelatedProductMapsAsync(AttendeeListInfo attendeeListInfo, IInvoiceApiService invoiceApiService)
		{
			if (!(attendeeListInfo.RelatedProductMaps?.Any() ?? false))
			{
				return;
			}

			var relatedProduct = new List<RequestFulfilledQuantity>();

			foreach (var relatedProductMap in attendeeListInfo.RelatedProductMaps)
			{
				foreach (var relatedProductMapString in relatedProductMap.RelatedProductMapStrings)
				{
					relatedProduct.Add(new RequestFulfilledQuantity { OrderLineId = relatedProductMapString.OrderLineId.Value, FulfilledQuantity = (int)relatedProductMapString.FulfilledQuantity });
				}
			}

			var updateQuantityRequest = new RequestFulfilledQuantityList { RequestFulfilledQuantity = relatedProduct };

			await invoiceApiService.UpdateFulfilledQuantityBulk(updateQuantityRequest);
		}

		/// <summary>
		/// Check-outs go out in one SendCheckOut call, keyed by attendee. Unlike check-ins, they
		/// include CheckinDate and carry no signature or waivers. Dictionary.Add throws if the same
		/// attendee key appears twice.
		/// </summary>
		private async Task SyncCheckedOutAttendeeListInfosAsync(IEnumerable<AttendeeListInfo> attendeeListInfos)
		{
			var dictionary = new Dictionary<AttendeeListInfo, CheckInRequest>();

			foreach (var attendeeListInfo in attendeeListInfos)
			{
				dictionary.Add(attendeeListInfo, new CheckInRequest {
					Uuid = attendeeListInfo.Uuid,
					RegistrantId = attendeeListInfo.RegistrantId,
					DeviceId = string.IsNullOrEmpty(DeviceName) ? "" : DeviceName,
					BibNumber = attendeeListInfo.BibNumber,
					CheckinDate = attendeeListInfo.CheckInDate,
					CheckinEmailRequested = false
				});
			}

			await CheckInHelper.SendCheckOut(dictionary);
		}

		protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
	}
}
