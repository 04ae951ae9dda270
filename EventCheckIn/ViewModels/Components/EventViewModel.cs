/*
 * Backs one event card in the host events list. The constructor turns an Event model, its start
 * and end dates, a status and an image into display values and a status badge. CheckInCommand sets
 * app-wide event flags, makes this card the current event, swaps the main page to event setup and
 * then runs the app update. SuccessCommand and ErrorCommand both mark downloading as ended and
 * lower the host page's event count. Download progress and the event-type label are worked out on
 * request.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Events;
using EventCheckIn.Services;
using EventCheckIn.ViewModels.Base;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Components
{
    public class EventViewModel : BaseViewModel
    {
        private CachedImage _cachedImage;
        private IEventsRepository _eventsRepository;
        private string _name;
        private string _date;
        private string _timeRemaining;
        private float _progress;
        private bool _checkinManagerLock;
        private StatusEventViewModel _statusEventVm;
        private bool _isComplite;
        private bool _isEndDownloading;
        private ImageSource _image;
        private long? _productId;
        

        /// <summary>
        /// Shared by every event card, so one tap blocks check-in from all cards until the host
        /// events page shows again and resets it to false.
        /// </summary>
        public static bool IsClick { get; set; }

        public ICommand CheckInCommand
        {
            get
            {
                // A new Command is built on every get, so the guard below rests on the static
                // IsClick flag rather than on the command instance.
                return new Command(async () =>
                {
                    // Ignores the tap while an earlier tap's check-in is still pending or while
                    // the host page is refreshing.
                    if (IsClick || App.CurrentHostEventsViewModel.IsRefresh)
                        return;
                    // Set before the await so that a second tap arriving during the check-in
                    // returns at the guard above.
                    IsClick = true;
                    await CheckIn();
                });
            }
        }

        public long EventId { get; set; }

        public long OrgId { get; set; }

        public ICommand SuccessCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsEndDownloading = true;
                    SuccessFunc();
                });
            }
        }

        public ICommand ErrorCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsEndDownloading = true;
                    ErrorFunc();
                });
            }
        }

        /// <summary>
        /// Success and error do the same decrement, so the host count drops once per invocation
        /// whatever the outcome.
        /// </summary>
        private static void SuccessFunc()
        {
            App.CurrentHostEventsViewModel.CountOfEvents -= 1;
        }

        private static void ErrorFunc()
        {
            App.CurrentHostEventsViewModel.CountOfEvents -= 1;
        }

        public CachedImage CachedImage
        {
            get => _cachedImage;
            set => SetProperty(ref _cachedImage, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Date
        {
            get => _date;
            set => SetProperty(ref _date, value);
        }

        public string TimeRemaining
        {
            get => _timeRemaining;
            set => SetProperty(ref _timeRemaining, value);
        }

        public StatusEventViewModel StatusEventVm
        {
            get => _statusEventVm;
            set => SetProperty(ref _statusEventVm, value);
        }

        public bool IsComplite
        {
            get => _isComplite;
            set => SetProperty(ref _isComplite, value);
        }

        public ImageSource Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        public long? ProductId
        {
            get => _productId;
            set => SetProperty(ref _productId, value);
        }
        
        public float Progress
        {
            get => _progress;
            set => SetProperty(ref _progress, value);
        }

        public bool IsEndDownloading
        {
            get => _isEndDownloading;
            set => SetProperty(ref _isEndDownloading, value);
        }

        public bool CheckinManagerLock
        {
            get => _checkinManagerLock;
            set => SetProperty(ref _checkinManagerLock, value);
        }

        private async Task CheckIn()
        {
            // Global flags and the current event are set before the page switch; the update then
            // runs via Task.Run and is awaited, so the command finishes only after it completes.
            App.IsNowEvent = false;
            App.IsAfterEvent = true;
            App.CurrentEventViewModel = this;
            NavigationService.SetMainMasterDetailPage(PageConstants.Pages.Menu, PageConstants.Pages.EventSetup);
            await Task.Run(async () => { await App.Current.UpdateAsync(); });
        }

        public EventViewModel()
        {
            _eventsRepository = DependencyLocator.Resolve<IEventsRepository>();
        }

        public EventViewModel(Event eventModel, DateTime startDate, DateTime endDate, StatusEventEnum status,
            ImageSource image) : this()
        {
            // Fixed en-US culture gives an English month name, a two-digit day and a four-digit
            // year whatever the device locale.
            Date = startDate.ToString("MMMM dd, yyyy", new CultureInfo("en-US"));
            StatusEventVm = new StatusEventViewModel(status);
            Name = eventModel.Name;
            // TimeSpan.Days truncates toward zero and is measured against DateTime.UtcNow: 2 days
            // 23 hours left gives "2 Days ", and an end date already past gives zero or a negative
            // count.
            TimeRemaining = endDate.Subtract(DateTime.UtcNow).Days + " Days ";
            ProductId = eventModel.ProductId;
            EventId = eventModel.EventId;
            OrgId = eventModel.OrgId;
            IsComplite = status == StatusEventEnum.Complete;
            CachedImage = new CachedImage()
            {
                Source = image
            };
            CheckinManagerLock = eventModel.CheckinManagerLock;
        }

        /// <summary>
        /// Turns a current/total count into a 0–1 fraction cut to whole percent: total 200, current
        /// 50 gives 50 / 2 = 25, then Progress 0.25; total must be non-zero or the decimal division
        /// throws.
        /// </summary>
        public void CalculatingProgressDownloadImage(int total, int current)
        {
            var percent = (decimal) current / ((decimal) total / 100m);
            Progress = ((int) percent) / 100f;
        }

        /// <summary>
        /// Loads the event from the repository on each call; a Type of "TICKET" picks the ticket
        /// resource and any other type picks registration, with isShort choosing the short form.
        /// </summary>
        public async Task<string> GetEventTypeString(bool isShort = false)
        {
            var eventModel = await _eventsRepository.GetAsync(EventId);
            if (isShort)
                return eventModel.Type == "TICKET" ? AppResources.Ticket : AppResources.Registration;
            return eventModel.Type == "TICKET" ? AppResources.TicketTypes : AppResources.RegistrationTypes;
        }
    }
}
