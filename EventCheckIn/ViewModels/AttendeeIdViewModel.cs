/*
 * Backs a page where a scanned or typed bib number is attached to the current attendee before the
 * check-in is sent. Each change to the bib text is validated at once against the local attendee
 * store, which sets the text colour and whether the next button is enabled. Pressing next
 * revalidates the bib and stores it trimmed on App.CurrentCheckInItemViewModel. It then either
 * opens the waiver page or sends the check-in, updates fulfilled quantities and pops back. Much of
 * the state is shared through static App members, and a ReloadCamera message is sent on the ways
 * out.
 */
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.Models;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using EventCheckIn.Constants;
using EventCheckIn.Helpers;
using EventCheckIn.Services;
using EventCheckIn.Views.Popups;
using Xamarin.Forms;
using ZXing;
using Application = Xamarin.Forms.Application;

namespace EventCheckIn.ViewModels
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// Starts the action for every item at once rather than one after another; the returned
        /// task finishes when all have finished and faults if any of them does.
        /// </summary>
        public static Task ForEachAsync<T>(this System.Collections.Generic.IEnumerable<T> enumerable, Func<T, Task> action)
        {
            return Task.WhenAll(System.Linq.Enumerable.Select(enumerable, item => { return action(item); }));
        }
    }


    public class AttendeeIdViewModel : BaseViewModel
    {
        private string _resultScanQrStr;
        private CheckInItemViewModel _checkInItemViewModel;
        private EventViewModel _currentEvent;
        private readonly IFormApiService _formApiService;
        private readonly IAttendeesRepository _attendeesRepository;
        private IInvoiceApiService _invoiceApiService;
        private Color _isDoubleBibColor;
        private bool _isTorch;
        private string _eventName;

        public bool IsTorch
        {
            get => _isTorch;
            set => SetProperty(ref _isTorch, value);
        }

        public bool IsActiveButton
        {
            get => _isActiveButton;
            set => SetProperty(ref _isActiveButton, value);
        }

        public Color IsDoubleBibColor
        {
            get => _isDoubleBibColor;
            set => SetProperty(ref _isDoubleBibColor, value);
        }

        public string EventName
        {
            get => _eventName;
            set => SetProperty(ref _eventName, value);
        }


        /// <summary>
        /// Each read of these properties builds a new Command, so a binding gets a fresh instance
        /// every time.
        /// </summary>
        public ICommand ScanCommand => new Command<Result>(async results => { await ScanResult(results); });
        public ICommand NextCommand => new Command(async () => { await RegistrationAttendeeId(); });
        public ICommand BackButtonCommand => new Command(async () => { await BackButtonPopups(); });

        public ICommand TorchCommand => new Command(() =>
        {
            IsTorch = !IsTorch;
        });

        public async Task BackButtonPopups()
        {
            // Tells listeners that the camera should reload, then closes this modal without
            // animation.
            MessagingCenter.Send(this, "ReloadCamera");
            await NavigationService.PopModalAsync(false);
        }

        private bool _isActiveButton = true;

        public AttendeeIdViewModel()
        {
            IsDoubleBibColor = Color.Black;
            Title = "Attendee ID";
            EventName = App.CurrentEventViewModel?.Name;
            _invoiceApiService = DependencyLocator.Resolve<IInvoiceApiService>();
            _formApiService = DependencyLocator.Resolve<IFormApiService>();
            _attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();
            App.IsDoubleCheckin = false;
            IsActiveButton = false;
            // Setting the bib to empty runs validation, which turns the colour red and keeps the
            // button off until a bib is entered or found.
            ResulScanQrStr = "";

            if (App.CurrentCheckInItemViewModel != null)
            {
                using (var context = new ApplicationContext()) 
                {
                    // Blocks on the repository task so that a bib already stored for this attendee
                    // shows at once; assigning it runs validation again.
                    var registration = _attendeesRepository.GetAttendeeListInfoByRegistrantIdAndUuidAsync(
                            App.CurrentCheckInItemViewModel.RegistrantId, App.CurrentCheckInItemViewModel.Uuid, context)
                        .Result;

                    if (!string.IsNullOrEmpty(registration?.BibNumber))
                    {
                        ResulScanQrStr = registration.BibNumber;
                    }
                }

                Task.Run(async () => { await Init(); });
            }
        }

        private double _fs17_2;

        public double Fs17_2
        {
            get => _fs17_2;
            // The stored value is double what is assigned: a font size of 17 becomes 34.
            set => SetProperty(ref _fs17_2, value * 2);
        }

        private async Task Init()
        {
            Fs17_2 = App.Current.Fs17;
        }

        public string ResulScanQrStr
        {
            get => _resultScanQrStr;
            set
            {
                // Validation runs on the thread pool and the setter waits for it, so every
                // assignment queries the store before the new text is kept.
                var isValid = Task.Run(async () =>
                {
                    return await ValidateBib(value);
                }).Result;

                if (!isValid)
                {
                    IsDoubleBibColor = Color.Red;
                }
                else
                {
                    IsDoubleBibColor = Color.Black;
                }

                // The value is stored untrimmed; trimming happens only during validation and when
                // the bib is saved.
                SetProperty(ref _resultScanQrStr, value);
            }
        }

        public CheckInItemViewModel CheckInItemViewModel
        {
            get => _checkInItemViewModel;
            set => SetProperty(ref _checkInItemViewModel, value);
        }

        public async Task ScanResult(ZXing.Result result)
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                // The scanner reports off the UI thread; the bib, its colour and the button are
                // set on it.
                return ResulScanQrStr = result.Text;
            });
        }

        public async Task<bool> ValidateBib(string result)
        {
            // Expects non-null text; trimming means " 12 " is checked as "12".
            result = result.Trim();
            return await ValidationString(result);
        }

        private async Task<bool> ValidationString(string result)
        {
            if (string.IsNullOrEmpty(result) || string.IsNullOrWhiteSpace(result))
            {
                IsActiveButton = false;
                return false;
            }

            using (var context = new ApplicationContext())
            {
                // A bib fails when another attendee of this event's product holds it. The current
                // attendee's own bib may be kept on a repeat check-in.
                var anyExists = await _attendeesRepository.AnyAttendeeListInfoWithBibNumbByAttendeeListId(
                    App.CurrentEventViewModel.ProductId.Value, result, App.CurrentCheckInItemViewModel?.RegistrationId, context);

                // A taken bib returns false without touching IsActiveButton, so the button keeps
                // whatever state the previous text left.
                if (anyExists)
                {
                    return false;
                }

                // Only this path enables the next button.
                IsActiveButton = true;
                return true;
            }
        }

        private bool _isNextClicked;

        public async Task RegistrationAttendeeId()
        {
            // Ignores a second tap while the first is still validating, navigating or sending.
            if (_isNextClicked)
            {
                return;
            }

            _isNextClicked = true;

            IsLoad = true;

            // A null bib counts as invalid; any other value is checked again against the store
            // before use.
            bool isValid = ResulScanQrStr != null;
            if (isValid)
            {
                isValid = await ValidateBib(ResulScanQrStr);
            }

            if (!isValid)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoad = false;
                });

                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new AreadyExistsPopup(), true);
                _isNextClicked = false;
                return;
            }

            // The trimmed bib is what the waiver page or the check-in request reads.
            App.CurrentCheckInItemViewModel.Bib = ResulScanQrStr.Trim();
            // When a waiver must be signed, the check-in is left to the waiver page, and this
            // method stops after opening it.
            if (App.IsWaiverSign)
            {
                await MakePushModalAsync(PageConstants.Pages.Waiver);
                MessagingCenter.Send(this, "ReloadCamera");
                IsLoad = false;
                _isNextClicked = false;
                return;
            }

            await CheckIn();
            MessagingCenter.Send(this, "ReloadCamera");
            _isNextClicked = false;
        }
        private async Task CheckIn()
        {
            // Sends a single request for the current attendee, with signature, waivers and the
            // email request left empty.
            var resultUpdate = await CheckInHelper.SendCheckIn(new[] {new DAL.ViewModels.CheckIns.CheckInRequest
            {
                ErrorMessage = null,
                Uuid = App.CurrentCheckInItemViewModel.Uuid,
                RegistrantId = App.CurrentCheckInItemViewModel.RegistrantId,
                SignatureImageUrl = null,
                SignatureImageBase64 = null,
                DeviceId = string.IsNullOrEmpty(App.DeviceName) ? "" : App.DeviceName,
                BibNumber = App.CurrentCheckInItemViewModel.Bib,
                SignedWaivers = null,
                CheckinEmailRequested = false
            }});

            bool httpStatusCodeOK = resultUpdate == DataLoadStatus.OK;
            // Nothing ends the flow here: there is no quantity update, vibration or navigation,
            // and the page stays open.
            if (resultUpdate == DataLoadStatus.Nothing)
            {
                IsLoad = false;
                return;
            }

            // Fulfilled quantities are sent only when the request list and the related product map
            // strings are both non-empty.
            if (App.CurrentRequestFulfilledQuantityList != null &&
                App.CurrentRequestFulfilledQuantityList.RequestFulfilledQuantity != null &&
                App.CurrentRequestFulfilledQuantityList.RequestFulfilledQuantity.Any() && 
                App.RelatedProductMapStringsArr != null && App.RelatedProductMapStringsArr.Any()) 
            {
                // The map strings are applied first, and then the whole list goes out in one bulk
                // call.
                await UpdateFullfiledQuantity();
                await _invoiceApiService.UpdateFulfilledQuantityBulk(App.CurrentRequestFulfilledQuantityList);
            }

            if (Plugin.Vibrate.CrossVibrate.Current.CanVibrate)
                Plugin.Vibrate.CrossVibrate.Current.Vibration(TimeSpan.FromSeconds(1));

            // Cleared after every attempt that gets this far, so the next attendee starts without
            // leftover quantities.
            App.CurrentRequestFulfilledQuantityList = null;

            await GoToRootPage();

            // Other statuses still navigate back but show no success popup.
            if (httpStatusCodeOK || resultUpdate == DataLoadStatus.Local)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new CheckInSuccessPopup(), true);
            }
        }
        /// <summary>
        /// Pops two modals when App.IsRegDetail is set, sending ReloadCamera before the first, and
        /// one modal otherwise.
        /// </summary>
        private async Task GoToRootPage()
        {
            if (App.IsRegDetail)
            {
                MessagingCenter.Send(this, "ReloadCamera");
                await NavigationService.PopModalAsync(false);
            }

            await NavigationService.PopModalAsync(false);
        }
        private async Task UpdateFullfiledQuantity()
        {
            await CheckInHelper.UpdateFullFillQuantityRelatedMapString(App.RelatedProductMapStringsArr);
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
    }
}
