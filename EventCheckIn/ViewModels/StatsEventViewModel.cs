/*
 * Loads and shapes check-in statistics for the current event's attendee list into bindable counts,
 * a per-type list, a donut chart and a bar chart, for either one chosen day or the whole event.
 * The constructor starts Init, which posts Refresh in init mode to the main thread, and the
 * commands post Refresh the same way after closing the day panel and raising IsRefresh. Refresh
 * first syncs product variants, then reads counts and per-type totals from the attendees
 * repository through one ApplicationContext. It then hands that context to FillBarsListInDay or
 * FillBarsListEntire for the bars. Bars and Types are cleared and refilled on each run, and
 * _isRefreshRunning keeps runs from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Attendees.Registrant;
using EventCheckIn.DAL.Models.Product;
using EventCheckIn.DAL.Utils;
using EventCheckIn.Models;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using EventCheckIn.ViewModels.Components.ChartComponents;
using Microcharts;
using Microsoft.AppCenter.Crashes;
using SkiaSharp;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels
{
    public class StatsEventViewModel : BaseViewModel
    {
        /// <summary>
        /// Width in minutes of each slot in the single-day bar chart; FillBarsListInDay steps
        /// through an hour's minutes 0 to 59 by this amount, so 30 gives two bars for each hour
        /// that has check-ins.
        /// </summary>
        private readonly int _timeRange = 30;

        /// <summary>
        /// Pixel height of the tallest bar and width of each bar, set by the constructor from the
        /// device idiom; on idioms other than phone and tablet both stay 0, so every bar gets zero
        /// size.
        /// </summary>
        private readonly int _maxBarHeight;
        private readonly int _barWidth;

        /// <summary>
        /// Ticket types take these in order, and the index wraps back to the first entry after the
        /// last one; the same hex string gives both the type's text color and its donut slice, so
        /// the list and the chart match.
        /// </summary>
        private readonly string[] _colors = new[]
            {"#53BAD6", "#ED6237", "#667C89", "#96DCE8", "#B2BEC4", "#D5552E", "#495A63", "#275F63", "#B14121", "#283237", "#00ACC1", "#D84315", "#607D86", "#00BCDA", "#FF5722", "#B0BEC5", "#00838F", "#BF360C", "#263238", "#006064"};

        private BarsChartViewModel _barsChartViewModel;

        private DateTime _date;
        private string _dateStr;
        private string _eventTypeString;

        private readonly IFormApiService _formService;
        private readonly IProductsApiService _productsApiService;
        private readonly IAttendeesRepository _attendeesRepository;

        private ObservableCollection<TicketTipeViewModel> _types = new ObservableCollection<TicketTipeViewModel>();
        private ObservableCollection<BarChartViewModel> _bars = new ObservableCollection<BarChartViewModel>();

        private bool _isRefresh;
        private long _countOfTicket;
        private int _countOfCheckIn;
        private bool _isPanelChooseDay;
        private bool _isRefreshRunning;

        private DonutChart _firstDonutChart;

        public BarsChartViewModel BarsChartViewModel
        {
            get => _barsChartViewModel;
            set => SetProperty(ref _barsChartViewModel, value);
        }

        public ObservableCollection<TicketTipeViewModel> Types
        {
            get => _types;
            set => SetProperty(ref _types, value);
        }

        /// <summary>
        /// Backing list the fill methods append to on the main thread; each new BarsChartViewModel
        /// is handed this same instance.
        /// </summary>
        private ObservableCollection<BarChartViewModel> Bars
        {
            get => _bars;
            set => SetProperty(ref _bars, value);
        }

        /// <summary>
        /// Setting a day also rewrites DateStr through UpdateDate, which replaces an "Entire Event"
        /// label and so sends RefreshCommand back to single-day mode.
        /// </summary>
        public DateTime Date
        {
            get => _date;
            set
            {
                SetProperty(ref _date, value);
                UpdateDate(_date);
            }
        }

        public string DateStr
        {
            get => _dateStr;
            set => SetProperty(ref _dateStr, value);
        }

        public string EventTypeString
        {
            get => _eventTypeString;
            set => SetProperty(ref _eventTypeString, value);
        }

        public bool IsRefresh
        {
            get => _isRefresh;
            set => SetProperty(ref _isRefresh, value);
        }

        public long CountOfTicket
        {
            get => _countOfTicket;
            set => SetProperty(ref _countOfTicket, value);
        }

        public int CountOfCheckIn
        {
            get => _countOfCheckIn;
            set => SetProperty(ref _countOfCheckIn, value);
        }

        public bool IsPanelChooseDay
        {
            get => _isPanelChooseDay;
            set => SetProperty(ref _isPanelChooseDay, value);
        }

        public DonutChart FirstDonutChart
        {
            get => _firstDonutChart;
            set => SetProperty(ref _firstDonutChart, value);
        }

        /// <summary>
        /// Each read of these command properties builds a new Command instance.
        /// </summary>
        public ICommand DateCommand => new Command(async () => await RefreshWithNewDate());

        /// <summary>
        /// Pull-to-refresh entry point: the mode is taken from the DateStr label, so it reloads
        /// whichever view, one day or the whole event, is on screen.
        /// </summary>
        public ICommand RefreshCommand => new Command(async () =>
        {
            IsRefresh = true;
            IsPanelChooseDay = false;
            if (DateStr == "Entire Event")
            {
                await Refresh(true);
            }
            else
            {
                await Refresh();
            }
        });

        public ICommand ShowOrHideChooseDayPanelCommand => new Command(ShowOrHideChooseDayPanel);

        public ICommand TodayCommand => new Command(async () => await Today());

        public ICommand EntireCommand => new Command(async () =>
        {
            // The label is set first: raising IsRefresh makes the page's RefreshView run
            // RefreshCommand, which reads the mode back from it.
            DateStr = "Entire Event";
            IsPanelChooseDay = false;
            IsRefresh = true;
            // Task.Run only posts Refresh to the main thread and completes straight away, so
            // awaiting it does not wait for the data to load; Today, RefreshWithNewDate and Init
            // use the same pattern.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () => { await Refresh(true); });
            });
        });

        public ICommand BackButtonCommand => new Command(BackButtonPopups);

        public void BackButtonPopups()
        {
            // Navigation goes through the static view model of the menu page rather than the
            // navigation service.
            EventCheckIn.Views.MenuPage.ViewModel.GoToCheckInCommand.Execute(null);
        }

        private async Task Today()
        {
            // Going through the Date setter resets DateStr to today's label before the refresh is
            // posted.
            Date = DateTime.Now.ToLocalTime();

            IsPanelChooseDay = false;
            IsRefresh = true;
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () => { await Refresh(); });
            });
        }

        private void ShowOrHideChooseDayPanel()
        {
            IsPanelChooseDay = !IsPanelChooseDay;
        }

        private async Task RefreshWithNewDate()
        {
            IsPanelChooseDay = false;
            IsRefresh = true;
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () => { await Refresh(); });
            });
        }

        private async Task RefreshFrame()
        {
            IsRefresh = true;
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () => { await Refresh(); });
            });
        }

        /// <summary>
        /// Formats with a fixed en-US culture and the "MMM dd, yyyy" pattern, so the label does not
        /// follow the device language; the DateTime from Date converts implicitly to DateTimeOffset
        /// here.
        /// </summary>
        private void UpdateDate(DateTimeOffset date)
        {
            DateStr = date.ToString("MMM dd, yyyy", new CultureInfo("en-US"));
        }

        public StatsEventViewModel()
        {
            Title = "Stats";
            // Assigning Date here also sets the first DateStr label.
            Date = DateTime.Now.ToLocalTime();

            // Any idiom value outside the listed cases throws, which stops construction of the
            // view model.
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:

                    _maxBarHeight = 180;
                    _barWidth = 30;
                    break;

                case TargetIdiom.Tablet:

                    _maxBarHeight = 360;
                    _barWidth = 60;
                    break;

                case TargetIdiom.Unsupported:
                case TargetIdiom.Desktop:
                case TargetIdiom.TV:
                case TargetIdiom.Watch:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            _formService = DependencyLocator.Resolve<IFormApiService>();
            _productsApiService = DependencyLocator.Resolve<IProductsApiService>();
            _attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();

            // Started without awaiting, so the constructor returns before any data has loaded.
            Task.Run(async () => { await Init(); });
        }

        private async Task Refresh(bool isEntire = false, bool isInitMode = false)
        {
            // Only one refresh runs at a time: raising IsRefresh also makes the page's RefreshView
            // run RefreshCommand, so a command that refreshes would otherwise load twice and fill
            // the lists twice.
            if (_isRefreshRunning)
            {
                return;
            }
            _isRefreshRunning = true;
            try
            {
                var donutChartEntries = new List<ChartEntry>();

                // Without a product id nothing is queried: the counts, types and bars keep their
                // current values and the donut chart below is built with no entries.
                if (App.CurrentEventViewModel.ProductId != null)
                {
                    // Runs before the counts are read; its own failures are reported and
                    // swallowed, so the refresh goes on with what is stored locally.
                    await RefreshProductVariantsAsync();

                    // One context serves every query below and is passed into the bar fill
                    // methods, which are awaited inside this block so it is still open while they
                    // query.
                    using (var context = new ApplicationContext())
                    {
                        // Cleared on each run because the loop and the fill methods only append.
                        Bars?.Clear();
                        Types?.Clear();

                        var attendeeListId = App.CurrentEventViewModel.ProductId.Value;

                        DateTimeOffset dateTime;
                        // On the first load the view picks its own mode: if more check-ins exist
                        // since DateTimeOffset.MinValue than for the current day, some happened on
                        // other days and the whole event is shown. Example: 40 in all and 12 for
                        // the day gives "Entire Event"; 12 and 12, or 0 and 0, keeps the day.
                        if (isInitMode)
                        {
                            var countOfAllCheckIn = await Task.Run(() =>
                                _attendeesRepository.GetCheckinsCount(attendeeListId, DateTimeOffset.MinValue, context));

                            var countOfCheckIn = await Task.Run(() =>
                                _attendeesRepository.GetCheckinsCount(attendeeListId, Date, context));

                            if (countOfAllCheckIn > countOfCheckIn)
                            {
                                DateStr = "Entire Event";
                                dateTime = DateTimeOffset.MinValue;
                            }
                            else
                            {
                                dateTime = Date;
                            }
                        }
                        else
                        {
                            // DateTimeOffset.MinValue is the value that selects the whole event,
                            // both in the repository calls below and in the choice of bar fill
                            // method.
                            dateTime = isEntire ? DateTimeOffset.MinValue : Date;
                        }

                        CountOfCheckIn = await Task.Run(() => _attendeesRepository.GetCheckinsCount(attendeeListId, dateTime, context));
                        CountOfTicket = await Task.Run(() => _attendeesRepository.GetPotencialCheckins(attendeeListId, context));

                        // Maps each ticket type name to an array whose index 0 is used as the
                        // type's maximum and index 1 as its check-in count.
                        var typeNameToCountOfType =
                            await Task.Run(async () => await _attendeesRepository.GetTypesAndCountOfTicketAsync(attendeeListId, dateTime, context));

                        var j = 0;
                        foreach (var (key, value) in typeNameToCountOfType)
                        {
                            // Blank or whitespace type names are shown under the localized Other
                            // label.
                            var typeName = string.IsNullOrWhiteSpace(key) ? AppResources.Other : key;

                            var color = _colors[j];

                            Types.Add(new TicketTipeViewModel
                            {
                                Type = typeName,
                                // MaxCount first, as the Count setter works out the percentage from it.
                                MaxCount = value[0],
                                Count = value[1],
                                TextColor = Color.FromHex(color)
                            });

                            // Donut slices are added only when the period has any check-ins;
                            // otherwise the chart gets an empty entry list.
                            if (CountOfCheckIn > 0)
                            {
                                var skColor = SKColor.Parse(color);
                                var entry = new ChartEntry(value[1])
                                {
                                    Label = typeName,
                                    Color = skColor,
                                    ValueLabelColor = skColor
                                };
                                donutChartEntries.Add(entry);
                            }

                            j++;
                            // Wraps the color index, so the type after the last palette entry
                            // reuses the first color.
                            if (j > _colors.Length - 1)
                            {
                                j = 0;
                            }
                        }
                        
                        // A specific day gets half-hour bars; the whole event gets one bar per
                        // calendar day.
                        if (dateTime != DateTimeOffset.MinValue)
                        {
                            await Task.Run(async () => await FillBarsListInDay(attendeeListId, dateTime, context));
                        }
                        else
                        {
                            await Task.Run(async () => await FillBarsListEntire(attendeeListId, dateTime, context));
                        }
                    }
                }

                EventTypeString = await App.CurrentEventViewModel.GetEventTypeString();

                // A new chart is assigned on every run rather than editing the old one's entries;
                // a hole radius of 0 draws a full pie with no ring.
                FirstDonutChart = new DonutChart
                {
                    Entries = donutChartEntries,
                    HoleRadius = 0,
                    BackgroundColor = SKColor.Empty,
                    LabelMode = LabelMode.None,
                };

                IsLoad = false;
                IsRefresh = false;

            }
            catch (Exception e)
            {
                App.TrackEvent(e.ToString(),
                    new Dictionary<string, string>() {{e.Message, e.Source}});
                // The refresh runs in a posted callback that nothing awaits, so the error ends
                // here and the page leaves its loading state.
                IsLoad = false;
                IsRefresh = false;
            }
            finally
            {
                _isRefreshRunning = false;
            }
        }

        /// <summary>
        /// Fetches the current product's variants from the API, maps them through the repository
        /// and saves them in a separate context when the mapped list is not empty; it expects
        /// ProductId to be set, which Refresh checks before calling it.
        /// </summary>
        private async Task RefreshProductVariantsAsync()
        {
            try
            {
                var productVariants = await _productsApiService.GetVariantsByProductIdSpecial(App.CurrentEventViewModel.ProductId.Value);

                if (productVariants != null)
                {
                    var variantsList = _attendeesRepository
                        .MapProductVariant(productVariants.ProductVariants)
                        ?.ToList();

                    if (variantsList != null && variantsList.Any())
                    {
                        using (var context = new ApplicationContext())
                        {
                            await _attendeesRepository.SaveProductVariants(App.CurrentEventViewModel.ProductId.Value,
                                variantsList, context);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Reported to App Center and not rethrown, so the statistics still load from local
                // data.
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Builds one bar per calendar day from the first bar-group row's day up to the current UTC
        /// day, with days that have no check-ins shown as zero bars.
        /// </summary>
        private async Task FillBarsListEntire(long attendeeListId, DateTimeOffset dateTime, IApplicationContext context)
        {
            Console.WriteLine("AnyCheckedInAttendeeFromDate");
            // Returning here leaves Bars, already cleared by Refresh, empty.
            if (await _attendeesRepository.AnyCheckedInAttendeeFromDate(attendeeListId, dateTime, context) == false)
            {
                return;
            }
            Console.WriteLine("RegistrantCheckInsProp");
            // Joining every registrant check-in with the bar group by attendee (AttendeeListInfoId,
            // each group row's own key) keeps each check-in of the group's attendees once.
            var list = context.RegistrantCheckInsProp;

            Console.WriteLine("GetGroupForBars");
            var group = _attendeesRepository.GetGroupForBars(attendeeListId, dateTime, context).AsEnumerable();

            List<RegistrantCheckIn> checkIns = new List<RegistrantCheckIn>();
            Console.WriteLine("group.ForEachAsync " + group.Count().ToString());

            checkIns.AddRange(list.Join(group,
                checkIn => checkIn.AttendeeListInfoId,
                attendee => attendee.AttendeeListInfoId,
                (checkIn, attendee) => checkIn));

            Console.WriteLine("group.ForEachAsync " + checkIns.Count.ToString());

            // Only rows whose status is CHECKEDIN are counted, but a day that has only other
            // statuses still forms a group with Total 0.
            var dateGroup = checkIns
                .GroupBy(x => new
                {
                    ConverterUnixTime.FromLongToDateTimeOffset(x.CheckinDate).Year,
                    ConverterUnixTime.FromLongToDateTimeOffset(x.CheckinDate).Month,
                    ConverterUnixTime.FromLongToDateTimeOffset(x.CheckinDate).Day
                },
                    (key, grouping) =>
                        new
                        {
                            key.Year,
                            key.Month,
                            key.Day,
                            Total = grouping.Count(check => check.CheckinStatus == "CHECKEDIN")
                        }).ToList();

            // The first row of the bar group gives the starting day; the range up to today
            // compares calendar dates only, dropping the time of day.
            var minDate = ConverterUnixTime.FromLongToDateTimeOffset(group.ElementAt(0).CheckInDate);
            var currentDate = DateTimeOffset.UtcNow;

            var statDays = (new DateTime(currentDate.Year, currentDate.Month, currentDate.Day) - new DateTime(minDate.Year, minDate.Month, minDate.Day)).TotalDays;

            // With no CHECKEDIN row among them there is nothing to draw, and the chart keeps its
            // no-data state.
            var maxVal = dateGroup.Select(x => x.Total).DefaultIfEmpty(0).Max();
            if (maxVal == 0)
            {
                return;
            }

            var dictValues = new Dictionary<DateTimeOffset, int>();

            var firstDay = new DateTime(minDate.Year, minDate.Month, minDate.Day);
            // Example: a start three days before today gives statDays 3 and four keys, for i from
            // 0 to 3.
            for (var i = 0; i <= statDays; i++)
            {
                // Keys are DateTime values converted implicitly to DateTimeOffset, so the lookups
                // below build their dates the same way to match them.
                dictValues.Add(firstDay.AddDays(i), 0);
            }

            foreach (var item in dateGroup)
            {
                // The indexer adds a day outside the prefilled range instead of throwing.
                dictValues[new DateTime(item.Year, item.Month, item.Day)] = item.Total;
            }

            // Sorted so the bars run from the earliest day onward.
            var sortDictDates = dictValues.OrderBy(x => x.Key);

            // Bars is bound to the UI, so it is filled on the main thread once the queries have
            // finished on the worker.
            Device.BeginInvokeOnMainThread(() =>
            {
                foreach (var (key, value) in sortDictDates)
                {
                    // The height is first turned into a whole percent of the busiest bar, then
                    // scaled. Example: value 3, max 8, height 180 gives 37% then 66.6, so 66 px.
                    var barCount = (int)((int)((decimal)value / ((decimal)maxVal / 100m))
                        * ((decimal)_maxBarHeight / 100m));

                    Bars.Add(new BarChartViewModel
                    {
                        BarValue = value,
                        BarHeight = barCount,
                        BarWidth = _barWidth,
                        Time = key.ToString("MM/dd/yyyy")
                    });
                }

                // A new wrapper is set after the loop so the chart picks up the filled list.
                BarsChartViewModel = new BarsChartViewModel { Bars = Bars };
            });
        }

        /// <summary>
        /// Builds half-hour bars for only those hours of the chosen day that have check-ins; hours
        /// with none get no bars.
        /// </summary>
        private async Task FillBarsListInDay(long attendeeListInfoId, DateTimeOffset dateTime, IApplicationContext context)
        {
            var dictCounts = new Dictionary<DateTimeOffset, int>();
            if(await _attendeesRepository.AnyCheckedInAttendeeFromDate(attendeeListInfoId, dateTime, context))
            {
                foreach (var hourGroup in _attendeesRepository.GetGroupForBars(attendeeListInfoId, dateTime, context)
                    .ToList()
                    .GroupBy(x => ConverterUnixTime.FromLongToDateTimeOffset(x.CheckInDate).Hour)
                    .Select((x) => new { Key = x.Key, Attendees = x.ToList() }).ToList())
                {
                    // Keys use a fixed date, so only the hour and slot start matter for sorting.
                    // Example: check-ins at 9:05, 9:40 and 9:50 give a 09:00 slot of 1 and a 09:30
                    // slot of 2.
                    for (var i = 0; i < 60;)
                    {
                        dictCounts.Add(new DateTime(2000, 1, 1,
                            ConverterUnixTime.FromLongToDateTimeOffset(hourGroup.Attendees[0].CheckInDate).Hour,
                            i, 0),
                            hourGroup.Attendees.Count(y => ConverterUnixTime.FromLongToDateTimeOffset(y.CheckInDate).Minute >= i
                                             && ConverterUnixTime.FromLongToDateTimeOffset(y.CheckInDate).Minute < i + _timeRange));
                        i += _timeRange;
                    }
                }

                // Sorted by time of day; the entries are read back by position below, each value
                // holding both the time key and the count.
                var sortDictCounts = dictCounts
                    .OrderBy(x => x.Key)
                    .ToDictionary(x => x.Key, x => x);

                // Each listed hour holds at least one row, so when any hour is listed the maximum
                // is at least 1.
                var maxVal = dictCounts.Max(x => x.Value);

                Device.BeginInvokeOnMainThread(() =>
                {
                    for (var i = 0; i < dictCounts.Count; i++)
                    {
                        var slot = sortDictCounts.ElementAt(i).Value;
                        var barCount = (int)((int)((decimal)slot.Value / ((decimal)maxVal / 100m))
                                       * ((decimal)_maxBarHeight / 100m));

                        // Labels use a 12-hour clock with an en-US AM/PM marker.
                        Bars.Add(new BarChartViewModel
                        {
                            BarValue = slot.Value,
                            BarHeight = barCount,
                            BarWidth = _barWidth,
                            Time = slot.Key.ToString("hh:mm tt", new CultureInfo("en-US"))
                        });
                    }

                    BarsChartViewModel = new BarsChartViewModel { Bars = Bars };
                });
            }
            else
            {
                // With no check-ins the chart is given null bars, its no-data case.
                BarsChartViewModel = new BarsChartViewModel { Bars = null};
            }
        }

        /// <summary>
        /// IsLoad marks the first load, and Refresh in init mode chooses between the current day
        /// and the whole event.
        /// </summary>
        private async Task Init()
        {
            IsLoad = true;
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () => { await Refresh(isInitMode: true); });
            });
        }
    }
}
