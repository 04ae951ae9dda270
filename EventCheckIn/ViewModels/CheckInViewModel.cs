using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.ViewModels.Products;
using EventCheckIn.Helpers;
using EventCheckIn.Models;
using EventCheckIn.Services;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using EventCheckIn.Views.Popups;
using Microsoft.EntityFrameworkCore;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace EventCheckIn.ViewModels
{
    /// <summary>
    /// View model for the check-in list. It downloads the current event's attendees into the local
    /// database, then shows them from there a page at a time, filtered by the search text. The
    /// constructor registers this instance in App.CurrentCheckInViewModel.
    /// </summary>
    public class CheckInViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Rows read from the database per page of the list.
        /// </summary>
        private const int PageSize = 50;

        private readonly IFormApiService _formApiService;
        private readonly IProductsApiService _productsApiService;
        private readonly IAttendeesRepository _attendeesRepository;
        // The event this list belongs to, kept so that work still running after a log out or a
        // change of event stays on it.
        private readonly long _productId;
        private readonly TimerHelper _timer;

        private InfiniteScrollCollection<CheckInItemViewModel> _searchCheckIn = new InfiniteScrollCollection<CheckInItemViewModel>();
        private string _searchString = string.Empty;
        private int _countOfUnsyncedCheckIns;
        private bool _isNetwork;
        private bool _isRefresh;
        private bool _isSwipe = true;
        private bool _isEntryTransparent = true;
        private bool _isEmptyDescriptionShow;
        private bool _isListEmpty;
        private bool _isSearchResult;
        private bool _isRingLoad;
        private double _ringProgress;
        private double _saveArea;
        private double _fs25_2;
        private Thickness _fst15;

        /// <summary>
        /// False once a page came back shorter than PageSize, so scrolling stops asking for more.
        /// </summary>
        private bool _canLoadMore;
        private bool _isDownloading;

        #endregion

        #region Properties

        /// <summary>
        /// Set while the leave-check-in popup is open; the popup clears it when it closes.
        /// </summary>
        public static bool IsBackButtonClick { get; set; }

        public ProductDto Product { get; set; }

        /// <summary>
        /// The list's infinite scroll asks it for the next page when its last row appears.
        /// </summary>
        public InfiniteScrollCollection<CheckInItemViewModel> SearchCheckIn
        {
            get => _searchCheckIn;
            set => SetProperty(ref _searchCheckIn, value);
        }

        public string SearchString
        {
            get => _searchString;
            set => SetProperty(ref _searchString, value);
        }

        public int CountOfUnsyncedCheckIns
        {
            get => _countOfUnsyncedCheckIns;
            set => SetProperty(ref _countOfUnsyncedCheckIns, value);
        }

        /// <summary>
        /// The red unsynced banner shows while this is false.
        /// </summary>
        public bool IsNetwork
        {
            get => _isNetwork;
            set => SetProperty(ref _isNetwork, value);
        }

        public bool IsRefresh
        {
            get => _isRefresh;
            set => SetProperty(ref _isRefresh, value);
        }

        /// <summary>
        /// Pull to refresh is off while a row is being swiped.
        /// </summary>
        public bool IsSwipe
        {
            get => _isSwipe;
            set => SetProperty(ref _isSwipe, value);
        }

        /// <summary>
        /// The search bar is disabled while a row is being swiped.
        /// </summary>
        public bool IsEntryTransparent
        {
            get => _isEntryTransparent;
            set => SetProperty(ref _isEntryTransparent, value);
        }

        /// <summary>
        /// Set when the page disappears, so the next appearance restarts the update timer.
        /// </summary>
        public bool IsApearing { get; set; }

        /// <summary>
        /// While the search entry has focus the timer leaves the rows alone.
        /// </summary>
        public bool IsFocused { get; set; }

        public bool IsEmptyDescriptionShow
        {
            get => _isEmptyDescriptionShow;
            set => SetProperty(ref _isEmptyDescriptionShow, value);
        }

        public bool IsListEmpty
        {
            get => _isListEmpty;
            set => SetProperty(ref _isListEmpty, value);
        }

        /// <summary>
        /// True when a search matched nobody while the event has attendees.
        /// </summary>
        public bool IsSearchResult
        {
            get => _isSearchResult;
            set => SetProperty(ref _isSearchResult, value);
        }

        /// <summary>
        /// The progress ring shows only while the whole list is downloaded the first time.
        /// </summary>
        public bool IsRingLoad
        {
            get => _isRingLoad;
            set => SetProperty(ref _isRingLoad, value);
        }

        public double RingProgress
        {
            get => _ringProgress;
            set => SetProperty(ref _ringProgress, value);
        }

        public double SaveArea
        {
            get => _saveArea;
            set => SetProperty(ref _saveArea, value);
        }

        public double Fs25_2
        {
            get => _fs25_2;
            // The stored value is twice the assigned one, as in the list rows.
            set => SetProperty(ref _fs25_2, value * 2);
        }

        /// <summary>
        /// Side padding of the search bar.
        /// </summary>
        public Thickness Fst15
        {
            get => _fst15;
            set => SetProperty(ref _fst15, value);
        }

        #endregion

        #region Commands

        public ICommand BackButtonCommand => new Command(async () =>
        {
            // The popup clears the flag when it closes, so a second back press opens no second
            // popup.
            if (IsBackButtonClick)
                return;

            IsBackButtonClick = true;
            await PopupNavigation.Instance.PushAsync(new BackClickPopup(), true);
        });

        public ICommand SearchAttendeeCommand => new Command(async () => await ReloadAsync());

        public ICommand ClearSearchAttendeeCommand => new Command(async () =>
        {
            SearchString = string.Empty;
            await ReloadAsync();
        });

        public ICommand GoOnScanCheckInPageCommand => new Command(async () =>
        {
            if (IsLoad || IsRefresh)
                return;

            await NavigationService.PushAsync(new NavigationPushInfo
            {
                From = PageConstants.Pages.CheckIn,
                To = PageConstants.Pages.ScanCheckIn,
                Mode = NavigationMode.Modal
            });
        });

        /// <summary>
        /// Pull to refresh: fetches what changed on the server, then shows the list again from the
        /// top.
        /// </summary>
        public ICommand RefreshCommand => new Command(async () =>
        {
            IsRefresh = true;
            await DownloadAttendeesAsync();
            await ReloadAsync();
            IsRefresh = false;
        });

        #endregion

        #region Constructor

        public CheckInViewModel()
        {
            Title = "Check-In";
            App.CurrentCheckInViewModel = this;
            App.IsNowEvent = true;
            _productId = App.CurrentEventViewModel.ProductId.Value;
            Fs25_2 = App.Current.Fs25;
            Fst15 = new Thickness(App.Current.Fs15, 0);
            IsNetwork = App.Current.IsConnected;

            _formApiService = DependencyLocator.Resolve<IFormApiService>();
            _productsApiService = DependencyLocator.Resolve<IProductsApiService>();
            _attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();
            // Every minute the changes on the server are fetched and the rows shown are updated.
            _timer = new TimerHelper(() => Device.BeginInvokeOnMainThread(async () => await UpdateShownRowsAsync()), TimeSpan.FromMinutes(1));

            // Started on the main thread, so the awaits inside come back to it and the list is
            // only changed there.
            Device.BeginInvokeOnMainThread(async () => await InitAsync());
        }

        #endregion

        #region Public methods

        public void StartTimer()
        {
            _timer.StartTimer();
        }

        public void StopTimer()
        {
            _timer.StopTimer();
        }

        public string GetTeamName(AttendeeListInfo attendee)
        {
            return attendee.TeamName;
        }

        /// <summary>
        /// The product's own label for teams, "Team" when the product has none or is not loaded.
        /// </summary>
        public string GetTeamSettingsLocale()
        {
            var teamLabel = Product?.TeamSettingsLocales?.en_US?.TeamLabel;
            return string.IsNullOrWhiteSpace(teamLabel) ? AppResources.Team : teamLabel;
        }

        #endregion

        #region Private methods

        private async Task InitAsync()
        {
            IsLoad = true;

            try
            {
                // Without a network the product stays null: rows then use the default team label
                // and no variant check-in window.
                if (App.Current.IsConnected)
                {
                    Product = await _productsApiService.GetVariantsByProductIdSpecial(_productId);
                }

                await DownloadAttendeesAsync();
                await ReloadAsync();
            }
            finally
            {
                IsLoad = false;
            }

            StartTimer();
        }

        /// <summary>
        /// Stores the event's attendees in the local database: the whole list the first time, then
        /// only those changed since the list's last update. Rows with a check-in not yet sent are
        /// kept as they are. Without a network, or when the server fails, the stored list stays.
        /// </summary>
        private async Task DownloadAttendeesAsync()
        {
            if (_isDownloading || !App.Current.IsConnected)
                return;

            _isDownloading = true;
            var productId = _productId;

            try
            {
                AttendeeList storedList;
                using (var context = new ApplicationContext())
                {
                    storedList = await _attendeesRepository.FindItemsAsync(productId, context);
                }

                var isFirstLoad = storedList == null;
                IsRingLoad = isFirstLoad;
                RingProgress = 0.1;

                // LastUpdateDate holds the ticks of the server time in UTC; the server takes Unix
                // milliseconds.
                var attendeeListDto = isFirstLoad
                    ? await _formApiService.GetAttendeeList(productId, null, null, "en_US")
                    : await _formApiService.GetAttendeeListSpecial(productId,
                        new DateTimeOffset(storedList.LastUpdateDate, TimeSpan.Zero).ToUnixTimeMilliseconds(), null, "en_US");

                // A failed refresh gives an empty answer without a server time; it changes nothing.
                if (attendeeListDto == null || attendeeListDto.ServerTime == 0)
                    return;

                RingProgress = 0.5;

                await Task.Run(async () =>
                {
                    var attendeeList = _attendeesRepository.Map(attendeeListDto, productId);
                    IEnumerable<AttendeeListInfo> attendeeListInfos;
                    List<AttendeeListInfo> storedInfos;
                    using (var context = new ApplicationContext())
                    {
                        attendeeListInfos = await _attendeesRepository.MapAttendeeListInfo(attendeeList, attendeeListDto.AttendeeListInfoDtos, context)
                            ?? new List<AttendeeListInfo>();
                        var ids = attendeeListInfos.Select(ali => ali.AttendeeListInfoId).ToList();
                        storedInfos = await context.AttendeeListInfosProp
                            .Include(ali => ali.RelatedProductMaps).ThenInclude(rpm => rpm.RelatedProductMapStrings)
                            .Include(ali => ali.RegistrantCheckIns).ThenInclude(rci => rci.SignedWaivers)
                            .Where(ali => ali.AttendeeListId == productId && ids.Contains(ali.AttendeeListInfoId))
                            .ToListAsync();
                    }

                    // The attendee rows point at the list row, so a new list is stored first.
                    if (isFirstLoad)
                    {
                        using (var context = new ApplicationContext())
                        {
                            context.AddSpecialEntity(attendeeList);
                            await context.SaveChangesAsync();
                        }
                    }

                    var unsyncedIds = storedInfos.Where(ali => !ali.IsCheckinSynchronized).Select(ali => ali.AttendeeListInfoId).ToList();
                    await CheckInHelper.ReplaceAttendeeListInfos(
                        storedInfos.Where(ali => !unsyncedIds.Contains(ali.AttendeeListInfoId)),
                        attendeeListInfos.Where(ali => !unsyncedIds.Contains(ali.AttendeeListInfoId)));

                    if (!isFirstLoad)
                    {
                        using (var context = new ApplicationContext())
                        {
                            await _attendeesRepository.UpdateLastUpdateDate(attendeeList, context);
                        }
                    }
                });

                RingProgress = 1;
            }
            catch (Exception exception)
            {
                App.TrackEvent(exception.ToString());
            }
            finally
            {
                IsRingLoad = false;
                _isDownloading = false;
            }
        }

        /// <summary>
        /// Shows the first page of stored attendees matching the search text, and counts the
        /// check-ins still to be sent.
        /// </summary>
        private async Task ReloadAsync()
        {
            var rows = await ReadRowsAsync(0);
            SearchCheckIn = new InfiniteScrollCollection<CheckInItemViewModel>(rows)
            {
                OnLoadMore = LoadMoreAsync,
                OnCanLoadMore = () => _canLoadMore
            };
            _canLoadMore = rows.Count == PageSize;

            var isSearch = !string.IsNullOrWhiteSpace(SearchString);
            IsListEmpty = !rows.Any() && !isSearch;
            IsEmptyDescriptionShow = IsListEmpty;
            IsSearchResult = !rows.Any() && isSearch;

            int countOfUnsynced;
            using (var context = new ApplicationContext())
            {
                countOfUnsynced = await context.AttendeeListInfosWithoutReferenceProps
                    .CountAsync(ali => ali.AttendeeListId == _productId && !ali.IsCheckinSynchronized);
            }

            App.CountOfUnsyncedCheckIns = countOfUnsynced;
        }

        private async Task<IEnumerable<CheckInItemViewModel>> LoadMoreAsync()
        {
            var rows = await ReadRowsAsync(SearchCheckIn.Count);
            _canLoadMore = rows.Count == PageSize;
            return rows;
        }

        /// <summary>
        /// Every search word must match the name, e-mail, attendee or registration number, or team.
        /// </summary>
        private async Task<List<CheckInItemViewModel>> ReadRowsAsync(int skip)
        {
            IList<AttendeeListInfo> attendees;
            using (var context = new ApplicationContext())
            {
                attendees = await _attendeesRepository.GetAttendeeListInfosAsync(_productId,
                    skip, PageSize, context, SearchString?.Trim() ?? string.Empty);
            }

            return attendees.Select(Map).ToList();
        }

        /// <summary>
        /// Fetches the changes on the server and puts the changed attendees into the rows shown.
        /// Skipped while the list is busy or the search entry has focus.
        /// </summary>
        private async Task UpdateShownRowsAsync()
        {
            if (IsLoad || IsRefresh || IsFocused || !App.Current.IsConnected)
                return;

            await DownloadAttendeesAsync();

            var registrationIds = SearchCheckIn.Select(ci => (long?)ci.RegistrationId).ToList();
            List<AttendeeListInfo> attendees;
            using (var context = new ApplicationContext())
            {
                var productId = _productId;
                attendees = await context.AttendeeListInfosProp
                    .Where(ali => ali.AttendeeListId == productId && registrationIds.Contains(ali.RegistrationId))
                    .ToListAsync();
            }

            foreach (var attendee in attendees)
            {
                var index = registrationIds.IndexOf(attendee.RegistrationId);
                var row = index < SearchCheckIn.Count ? SearchCheckIn[index] : null;
                // Only rows whose check-in changed are replaced, so the list does not redraw every
                // row on each tick.
                if (row?.RegistrationId == attendee.RegistrationId
                    && (row.CheckInDate != attendee.CheckInDate || row.IsCheckIn != CheckInHelper.IsCheckedIn(attendee)))
                {
                    SearchCheckIn[index] = Map(attendee);
                }
            }
        }

        private CheckInItemViewModel Map(AttendeeListInfo attendee)
        {
            // The fixed en-US culture keeps month names and AM/PM in English whatever the device
            // locale.
            var lastCheckIn = attendee.CheckInDate == null
                ? string.Empty
                : "Latest check-in - " + DateTimeOffset.FromUnixTimeMilliseconds(attendee.CheckInDate.Value).ToLocalTime()
                    .ToString("MMMM dd, yyyy - h:mm tt", new CultureInfo("en-US"));

            return new CheckInItemViewModel
            {
                AttendeeListInfo = attendee,
                AttendeeListInfoId = attendee.AttendeeListInfoId,
                AttendeeListId = attendee.AttendeeListId,
                ProductId = _productId,
                ProductVariantId = attendee.ProductVariantId,
                RegistrantId = attendee.RegistrantId.GetValueOrDefault(),
                RegistrationId = attendee.RegistrationId.GetValueOrDefault(),
                Uuid = attendee.Uuid,
                BigName = attendee.FirstName + " " + attendee.LastName,
                FirstName = attendee.FirstName,
                LastName = attendee.LastName,
                Email = attendee.Email,
                Ticket = attendee.ProductVariantName,
                RegNum = attendee.RegistrationNumber,
                Team = GetTeamName(attendee),
                TeamSettingsLocale = GetTeamSettingsLocale(),
                TeamIsVisible = !string.IsNullOrEmpty(attendee.TeamName),
                Gender = attendee.QuestionAnswerMap?.Gender,
                DateBirth = attendee.QuestionAnswerMap?.DateOfBirth,
                LastCheckIn = lastCheckIn,
                LastCheckInIsVisible = attendee.CheckInDate != null,
                IsCheckIn = CheckInHelper.IsCheckedIn(attendee),
                CheckInDate = attendee.CheckInDate,
                CurrentEventViewModel = App.CurrentEventViewModel,
                IsCheckinSynchronized = attendee.IsCheckinSynchronized,
                DeviceId = string.IsNullOrEmpty(App.DeviceName) ? "" : App.DeviceName,
                SignatureImageUrl = attendee.SignatureImageUrl,
                Bib = attendee.BibNumber
            };
        }

        #endregion
    }
}
