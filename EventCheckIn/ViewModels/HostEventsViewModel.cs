using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models;
using EventCheckIn.DAL.Models.Events;
using EventCheckIn.DAL.Utils;
using EventCheckIn.Helpers;
using EventCheckIn.Models;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Rest;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels
{
    /// <summary>
    /// The signed-in user's organizations and the events of the chosen one. Online, both lists
    /// come from the services and are stored locally; offline, the stored copies are shown.
    /// Registers itself as App.CurrentHostEventsViewModel, which the event and organization cards
    /// talk to.
    /// </summary>
    public class HostEventsViewModel : BaseViewModel
    {
        #region -- Private fields --
        private readonly IUserApiService _userApiService;
        private readonly IOrgsApiService _orgsApiService;
        private readonly IAdminApiService _adminApiService;
        private readonly IOrgsRepository _orgsRepository;
        private readonly IEventsRepository _eventsRepository;

        /// <summary>
        /// Every event of the current organization; Events holds the ones matching the search.
        /// </summary>
        private List<EventViewModel> _allEvents = new List<EventViewModel>();
        private ObservableCollection<EventViewModel> _events = new ObservableCollection<EventViewModel>();
        private ObservableCollection<OrganizationViewModel> _organizations = new ObservableCollection<OrganizationViewModel>();
        private OrganizationViewModel _currentOrganization;
        private string _searchString;
        private bool _isRefresh;
        private bool _isRefreshRunning;
        private bool _isFocused;
        private bool _isOrganizationsVisible;
        private bool _isEventsEmpty;
        private int _countOfEvents;

        #endregion
        #region -- Public properties --

        public ObservableCollection<EventViewModel> Events
        {
            get => _events;
            set => SetProperty(ref _events, value);
        }

        public ObservableCollection<OrganizationViewModel> Organizations
        {
            get => _organizations;
            set => SetProperty(ref _organizations, value);
        }

        public OrganizationViewModel CurrentOrganization
        {
            get => _currentOrganization;
            set => SetProperty(ref _currentOrganization, value);
        }

        public string SearchString
        {
            get => _searchString;
            set => SetProperty(ref _searchString, value);
        }

        /// <summary>
        /// True while the lists are reloaded; the event cards ignore taps meanwhile.
        /// </summary>
        public bool IsRefresh
        {
            get => _isRefresh;
            set => SetProperty(ref _isRefresh, value);
        }

        public bool IsFocused
        {
            get => _isFocused;
            set => SetProperty(ref _isFocused, value);
        }

        public bool IsOrganizationsVisible
        {
            get => _isOrganizationsVisible;
            set => SetProperty(ref _isOrganizationsVisible, value);
        }

        public bool IsEventsEmpty
        {
            get => _isEventsEmpty;
            set => SetProperty(ref _isEventsEmpty, value);
        }

        /// <summary>
        /// Event images still loading: set to the number of shown cards with an image, and each
        /// card's image callback lowers it by one.
        /// </summary>
        public int CountOfEvents
        {
            get => _countOfEvents;
            set => SetProperty(ref _countOfEvents, value);
        }

        /// <summary>
        /// The page's scroll view, handed over by the page so a new list starts at the top.
        /// </summary>
        public ScrollView ScrollView { get; set; }

        public ICommand SearchCommand => new Command(ShowEvents);

        public ICommand RefreshCommand => new Command(async () => await RefreshAsync());

        public ICommand ShowOrganizationsCommand => new Command(() =>
            IsOrganizationsVisible = !IsOrganizationsVisible);

        #endregion
        #region -- Constructor --

        /// <summary>
        /// A new host events page means no event is open and no change of event is under way, so
        /// both guards are released here.
        /// </summary>
        public HostEventsViewModel()
        {
            App.CurrentHostEventsViewModel = this;
            App.IsChangeEventClicked = false;
            EventViewModel.IsClick = false;
            Title = "Events";

            _userApiService = DependencyLocator.Resolve<IUserApiService>();
            _orgsApiService = DependencyLocator.Resolve<IOrgsApiService>();
            _adminApiService = DependencyLocator.Resolve<IAdminApiService>();
            _orgsRepository = DependencyLocator.Resolve<IOrgsRepository>();
            _eventsRepository = DependencyLocator.Resolve<IEventsRepository>();

            RefreshCommand.Execute(null);
        }

        #endregion
        #region -- Private helpers --

        /// <summary>
        /// Reloads the organizations and then the events of the current one. The guard keeps a
        /// second run from starting while one is under way, e.g. when setting IsRefresh makes a
        /// pull-to-refresh view run the command again.
        /// </summary>
        private async Task RefreshAsync()
        {
            if (_isRefreshRunning)
            {
                return;
            }

            _isRefreshRunning = true;
            IsRefresh = true;

            try
            {
                var orgs = await LoadOrgsAsync();
                var selectedOrgId = CurrentOrganization?.OrgId ?? App.CurrentOrganization?.OrgId;

                foreach (var organization in Organizations)
                {
                    organization.CheckedOrganizationEvent -= OnCheckedOrganization;
                }

                Organizations = new ObservableCollection<OrganizationViewModel>(orgs
                    .OrderByDescending(o => o.Favorite)
                    .ThenBy(o => o.Name)
                    .Select(o => new OrganizationViewModel { OrgId = o.OrgId, Organization = o.Name, IsFavorite = o.Favorite }));

                foreach (var organization in Organizations)
                {
                    organization.CheckedOrganizationEvent += OnCheckedOrganization;
                }

                var selected = Organizations.FirstOrDefault(o => o.OrgId == selectedOrgId) ?? Organizations.FirstOrDefault();
                CurrentOrganization = selected;

                if (selected != null)
                {
                    SetChecked(selected, true);
                }

                await LoadEventsAsync();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                IsRefresh = false;
                _isRefreshRunning = false;
            }
        }

        /// <summary>
        /// Online, the user's memberships replace the stored ones and the names come from the
        /// orgs list; offline, or when the service fails, the stored memberships are used.
        /// </summary>
        private async Task<List<Org>> LoadOrgsAsync()
        {
            var userId = AuthApiService.UserId;

            if (ConnectivityHelper.Current.IsConnected)
            {
                var memberships = await _userApiService.GetUserOrgsIds(userId);

                if (memberships != null)
                {
                    var orgs = memberships.Select(_orgsRepository.Map).ToList();
                    var orgsDtos = await _orgsApiService.GetOrgsByOrgsIds(orgs.Select(o => o.OrgId).Distinct());

                    foreach (var org in orgs)
                    {
                        var orgsDto = orgsDtos?.FirstOrDefault(o => o.Id == org.OrgId);
                        if (!string.IsNullOrEmpty(orgsDto?.Name))
                        {
                            org.Name = orgsDto.Name;
                        }
                    }

                    try
                    {
                        using (var context = new ApplicationContext())
                        {
                            var storedOrgs = (await _orgsRepository.GetAllItemsAsync(context))
                                .Where(o => o.UserId == userId).ToList();
                            await context.ReplaceEntitiesAsync(storedOrgs, orgs);
                        }
                    }
                    catch (Exception e)
                    {
                        Crashes.TrackError(e);
                    }

                    return orgs;
                }
            }

            using (var context = new ApplicationContext())
            {
                return (await _orgsRepository.GetAllItemsAsync(context))
                    .Where(o => o.UserId == userId).ToList();
            }
        }

        /// <summary>
        /// Online, the current organization's events replace its stored ones; offline, or when the
        /// service fails, the stored events are shown.
        /// </summary>
        private async Task LoadEventsAsync()
        {
            var events = new List<Event>();

            if (CurrentOrganization != null)
            {
                var orgId = CurrentOrganization.OrgId;
                var eventDtos = ConnectivityHelper.Current.IsConnected
                    ? await _adminApiService.FindEventByOrgIdSpecial(orgId)
                    : null;

                if (eventDtos != null)
                {
                    events = eventDtos.Select(_eventsRepository.Map).ToList();
                    await StoreEventsAsync(orgId, events);
                }
                else
                {
                    using (var context = new ApplicationContext())
                    {
                        events = (await _eventsRepository.GetEventsByOrgId(orgId, context))
                            .OrderBy(e => e.StartDate).ToList();
                    }
                }
            }

            _allEvents = events.Select(CreateEventViewModel).ToList();
            ShowEvents();
        }

        /// <summary>
        /// The upload flag is local only, so it is carried over from the stored rows.
        /// </summary>
        private async Task StoreEventsAsync(long orgId, List<Event> events)
        {
            try
            {
                using (var context = new ApplicationContext())
                {
                    var storedEvents = (await _eventsRepository.GetEventsByOrgId(orgId, context)).ToList();

                    foreach (var e in events)
                    {
                        e.IsUploadData = storedEvents.FirstOrDefault(s => s.EventId == e.EventId)?.IsUploadData ?? false;
                    }

                    await context.ReplaceEntitiesAsync(storedEvents, events);
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// An event that is not live is a draft; a live one is complete once its end has passed.
        /// The image is the event logo, else its first product image, else none.
        /// </summary>
        private static EventViewModel CreateEventViewModel(Event e)
        {
            var startDate = ConverterUnixTime.FromLongToDateTimeOffset(e.StartDate ?? e.EndDate);
            var endDate = e.EndDate != null
                ? DateTimeOffset.FromUnixTimeMilliseconds(e.EndDate.Value).UtcDateTime
                : startDate.UtcDateTime;

            var status = !e.Live
                ? StatusEventEnum.Draft
                : endDate < DateTime.UtcNow ? StatusEventEnum.Complete : StatusEventEnum.Live;

            var imageUrl = !string.IsNullOrEmpty(e.EventLogoUrl)
                ? e.EventLogoUrl
                : e.ProductImages?.OrderBy(pi => pi.Sequence).FirstOrDefault()?.ImageUrl;
            var image = Uri.TryCreate(imageUrl, UriKind.Absolute, out var imageUri)
                ? ImageSource.FromUri(imageUri)
                : null;

            return new EventViewModel(e, startDate.DateTime, endDate, status, image);
        }

        /// <summary>
        /// Shows the events whose name contains the search text, ignoring case; an empty search
        /// shows them all. The scroll is not awaited, because only a rendered view completes it.
        /// </summary>
        private void ShowEvents()
        {
            var search = SearchString?.Trim();
            var events = string.IsNullOrEmpty(search)
                ? _allEvents
                : _allEvents.Where(e => e.Name?.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0).ToList();

            CountOfEvents = events.Count(e => e.CachedImage?.Source != null);
            Events = new ObservableCollection<EventViewModel>(events);
            IsEventsEmpty = !events.Any();

            ScrollView?.ScrollToAsync(0, 0, false);
        }

        /// <summary>
        /// A newly checked organization unchecks the others, becomes current and gets its events
        /// loaded. Unchecking raises this handler again and is ignored, and so is a check made
        /// while a refresh runs, since the refresh loads the events itself.
        /// </summary>
        private async void OnCheckedOrganization(object sender, EventArgs e)
        {
            var organization = (OrganizationViewModel)sender;

            if (!organization.IsChecked || _isRefreshRunning)
            {
                return;
            }

            foreach (var other in Organizations.Where(o => o != organization && o.IsChecked))
            {
                SetChecked(other, false);
            }

            CurrentOrganization = organization;
            IsOrganizationsVisible = false;
            SearchString = string.Empty;

            _isRefreshRunning = true;
            IsRefresh = true;

            try
            {
                await LoadEventsAsync();
            }
            catch (Exception exception)
            {
                Crashes.TrackError(exception);
            }
            finally
            {
                IsRefresh = false;
                _isRefreshRunning = false;
            }
        }

        /// <summary>
        /// Sets the check and the card look together, as a tap on the card does.
        /// </summary>
        private static void SetChecked(OrganizationViewModel organization, bool isChecked)
        {
            organization.Color = isChecked ? Color.FromHex("#ECEFF1") : Color.White;
            organization.IsShadow = isChecked;
            organization.IsChecked = isChecked;
        }

        #endregion
    }
}
