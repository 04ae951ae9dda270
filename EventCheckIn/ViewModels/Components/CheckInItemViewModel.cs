/*
 * Backs one attendee row in the check-in list: it holds the values bound to the cell and offers
 * swipe commands for check-in and check-out and a tap command for the attendee profile. Check-in
 * first makes this row App.CurrentCheckInItemViewModel. When the row has a product variant, it
 * tests the variant against the event's allowed-variant list and the variant's check-in window. It
 * then shows a not-available or repeat check-in popup, or calls BeforeCheckIn, which opens an
 * extra step or sends the request. State is shared through static App members: the list's IsLoad
 * busy flag, the current item, and the IsDoubleCheckin and IsCheckOutPopupShow flags.
 */
using Autofac;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.ViewModels.CheckIns;
using EventCheckIn.Helpers;
using EventCheckIn.Models;
using EventCheckIn.Services;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Popups;
using EventCheckIn.Views.Popups;
using Plugin.Vibrate;
using Plugin.Vibrate.Abstractions;
using Refit;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Linq;
using System.Windows;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Product;

namespace EventCheckIn.ViewModels.Components
{
    public class CheckInItemViewModel : BaseViewModel
    {
        public bool TestGit = false;
        public AttendeeListInfo AttendeeListInfo { get; set; }
        public long AttendeeListId { get; set; }
        public long ProductId { get; set; }
        public bool IsTapOnProfile { get; set; }
        public string AttendeeListInfoId { get; set; }
        public string Uuid { get; set; }
        public string DeviceId { get; set; }
        public string SignatureImageUrl { get; set; }
        public long RegistrationId { get; set; }

        public long RegistrantId { get; set; }
        #region Fields

        private TapGestureRecognizer _tap;

        private double _mainImageX;

        private double _mainImageY;

        private double _childImageX;

        private double _childImageY;

        private string _gender;
        private string _dateBirth;
        private string _firtsName;
        private string _lastName;
        private string _name;
        private string _email;
        private string _ticket;
        private string _team;
        private string _teamSettingsLocale;
        private string _lastCheckIn;
        private string _regNum;
        /// <summary>
        /// Time of the latest stored check-in in Unix milliseconds, or null when none is known; the
        /// repeat check-in tests in CommandCheckIn read it.
        /// </summary>
        private long? checkInDate = null;
        private bool _isCheckIn;
        private EventViewModel _currentEventViewModel;
        private readonly IFormApiService _formService;
        bool CheckInNotAvailablePopupStatus = false;
        private IAttendeesRepository _attendeesRepository;
        private readonly IEventsRepository _eventsRepository;
        private Thickness _itemMargin;

        #endregion

        #region Properties

        /// <summary>
        /// Unlike most properties here, this one raises no change notification, so a binding to it
        /// does not refresh when it is set.
        /// </summary>
        public long? CheckInDate
        {
            get
            {
                return checkInDate;
            }
            set
            {
                checkInDate = value;
            }
        }
        /// <summary>
        /// Window and open/close bounds in Unix milliseconds, copied from the product variant on
        /// each check-in command and compared with the current time as Unix milliseconds.
        /// </summary>
        public long? CheckInStartDate { get; set; }
        public long? CheckInEndDate { get; set; }
        public long? OpenDate { get; set; }
        public long? CloseDate { get; set; }

        public EventViewModel CurrentEventViewModel
        {
            get => _currentEventViewModel;
            set => SetProperty(ref _currentEventViewModel, value);
        }

        public string Gender
        {
            get => _gender;
            set => SetProperty(ref _gender, value);
        }

        public string DateBirth
        {
            get => _dateBirth;
            set => SetProperty(ref _dateBirth, value);
        }

        public string FirstName
        {
            get => _firtsName;
            set => SetProperty(ref _firtsName, value);
        }

        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        public string BigName
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private bool _nameIsVisible = true;

        public bool NameIsVisible
        {
            get => _nameIsVisible;
            set => SetProperty(ref _nameIsVisible, value);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        private bool _emailIsVisible = true;

        public bool EmailIsVisible
        {
            get => _emailIsVisible;
            set => SetProperty(ref _emailIsVisible, value);
        }

        public string Ticket
        {
            get => _ticket;
            set => SetProperty(ref _ticket, value);
        }

        private bool _ticketIsVisible = true;

        public bool TicketIsVisible
        {
            get => _ticketIsVisible;
            set => SetProperty(ref _ticketIsVisible, value);
        }

        public string Team
        {
            get => _team;
            set => SetProperty(ref _team, value);
        }
        public string TeamSettingsLocale
        {
            get => _teamSettingsLocale;
            set => SetProperty(ref _teamSettingsLocale, value);
        }

        private bool _teamIsVisible = true;

        public bool TeamIsVisible
        {
            get => _teamIsVisible;
            set => SetProperty(ref _teamIsVisible, value);
        }

        public string LastCheckIn
        {
            get => _lastCheckIn;
            set => SetProperty(ref _lastCheckIn, value);
        }

        private bool _lastCheckInIsVisible = true;

        /// <summary>
        /// The resize message goes out before the value is stored, and it goes out even when the
        /// value does not change, because the row height depends on whether this line is shown.
        /// </summary>
        public bool LastCheckInIsVisible
        {
            get => _lastCheckInIsVisible;
            set
            {
                MessagingCenter.Send(this, "ForceUpdateCellSize", value);
                SetProperty(ref _lastCheckInIsVisible, value);
            }
        }

        public bool IsCheckIn
        {
            get => _isCheckIn;
            set => SetProperty(ref _isCheckIn, value);
        }

        public string RegNum
        {
            get => _regNum;
            set => SetProperty(ref _regNum, value);
        }

        private bool _isSwipeActive = true;

        public bool IsSwipeActive
        {
            get => _isSwipeActive;
            set => SetProperty(ref _isSwipeActive, value);
        }

        private bool _isSwipeEnabled = true;

        public bool IsSwipeEnabled
        {
            get => _isSwipeEnabled;
            set => SetProperty(ref _isSwipeEnabled, value);
        }

        /// <summary>
        /// Setting the main X also sets the child X, so the child image follows the main one;
        /// setting ChildImageX alone leaves the main value as it is.
        /// </summary>
        public double MainImageX
        {
            get => _mainImageX;
            set
            {
                SetProperty(ref _mainImageX, value);
                ChildImageX = value;
            }
        }

        /// <summary>
        /// Mirrors MainImageY into ChildImageY the same way MainImageX feeds ChildImageX.
        /// </summary>
        public double MainImageY
        {
            get => _mainImageY;
            set
            {
                SetProperty(ref _mainImageY, value);
                ChildImageY = value;
            }
        }

        public double ChildImageX
        {
            get => _childImageX;
            set => SetProperty(ref _childImageX, value);
        }

        public double ChildImageY
        {
            get => _childImageY;
            set => SetProperty(ref _childImageY, value);
        }

        public string Status { get; set; }
        /// <summary>
        /// When null, CommandCheckIn skips the allowed-variant and window checks and uses only the
        /// same-day repeat test.
        /// </summary>
        public long? ProductVariantId { get; set; }

        public TapGestureRecognizer Tap
        {
            get => _tap;
            set => SetProperty(ref _tap, value);
        }

        public Thickness ItemMargin
        {
            get => _itemMargin;
            set => SetProperty(ref _itemMargin, value);
        }
        /// <summary>
        /// Set while the not-available popup is being closed, so a second Status message that
        /// arrives during the awaited pop is ignored.
        /// </summary>
        private bool isInNotAvailableClick { get; set; } = false;
        public bool IsCheckinSynchronized { get; set; }
        #endregion
        #region commands

        ///<summary>
        /// Command - check in the attendee
        ///</summary>
        public ICommand CommandCheckIn
        {
            get
            {
                // The getter builds a new Command on every read, so each binding gets its own
                // instance.
                return new Command(async () =>
                {
                    // Ignores the swipe while the list is loading or refreshing, or when swiping
                    // is disabled for the user's role.
                    if (App.CurrentCheckInViewModel.IsLoad ||
                        App.CurrentCheckInViewModel.IsRefresh ||
                        !IsSwipeEnabled)
                    {
                        return;
                    }

                    // CheckIn and the pages opened by BeforeCheckIn read
                    // App.CurrentCheckInItemViewModel rather than this instance, so this must run
                    // first.
                    UpdateData();
                    if (ProductVariantId != null)
                    {
                        // Marks the list busy. The extra-step branches of BeforeCheckIn and
                        // CheckIn clear it again.
                        App.CurrentCheckInViewModel.IsLoad = true;
                        string NotAvailableText = "";

                        ProductVariant productVariant;

                        // The context is disposed at the end of this block, and only the loaded
                        // productVariant is used after it.
                        using (ApplicationContext context = new ApplicationContext())
                        {
                            // Settings are looked up by the current event's product id. The
                            // allowed ids are a comma-separated list. Missing settings or a
                            // missing list give null, and then every variant is accepted.
                            string[] productVariantIds = (await _eventsRepository.GetCheckInSettingsByProductIdAsync(App.CurrentEventViewModel.ProductId.Value, context))?.ProductVariantIds?.Split(',');
                            productVariant = await _attendeesRepository.FindProductVariant(ProductId, ProductVariantId.Value, context);
                            if (productVariantIds != null && productVariantIds.Any())
                            {
                                long currentProductVariantId = ProductVariantId.Value;

                                // Ids are compared as exact strings. With settings "12,34",
                                // variant 34 is found at index 1 and allowed. Variant 56 gives -1,
                                // and its name is reported together with the names of variants 12
                                // and 34. An entry with a space, such as " 34", would not match.
                                if (Array.IndexOf(productVariantIds, currentProductVariantId.ToString()) == -1)
                                {
                                    // AsEnumerable moves the filtering into memory, so
                                    // Array.IndexOf runs on loaded rows and is not translated into
                                    // the query. Only variants of this row's product are named,
                                    // joined by ", ".
                                    string productVariantNames = string.Join(", ", context.ProductVariantProps.Where(pv => pv.ProductId == ProductId).AsEnumerable().Where(pv => Array.IndexOf(productVariantIds, pv.ProductVariantId.ToString()) > -1).Select(pv => pv.Name));
                                    NotAvailableText = string.Format(AppResources.CheckInNotAvailableForThisTicketDueItIsNotOneOfAllowed, productVariant?.Name, productVariantNames);
                                }
                            }
                        }

                        // A disallowed variant is reported before any window test and stops the
                        // command.
                        if(!string.IsNullOrWhiteSpace(NotAvailableText))
                        {
                            await PushCheckInNotAvailableAsync(NotAvailableText);
                            return;
                        }

                        CheckInStartDate = productVariant?.CheckInStartDate;
                        CheckInEndDate = productVariant?.CheckInEndDate;
                        // CheckInDate keeps the latest stored check-in, which the repeat check-in
                        // tests below read.
                        OpenDate = productVariant?.OpenDate;
                        CloseDate = productVariant?.CloseDate;

                        // When only one bound is set, the lifted comparisons with null are false.
                        // With start 1000, end null and now 2000, neither the in-window branch nor
                        // the two message branches run, so the command falls through to the
                        // general path.
                        if (CheckInStartDate != null || CheckInEndDate != null)
                        {
                            long currentTimeStamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                            if (CheckInStartDate <= currentTimeStamp && CheckInEndDate >= currentTimeStamp)
                            {
                                // Inside the window, a previous check-in counts as a repeat only
                                // when CheckInHelper.IsCheckInInThisDay accepts its stored time.
                                // Confirming the popup runs BeforeCheckIn.
                                if (IsCheckIn && CheckInDate != null && CheckInHelper.IsCheckInInThisDay(CheckInDate.Value))
                                {
                                    await PopupNavigation.Instance.PushAsync(new DoubleCheckInPopup(this));
                                    return;
                                }
                                await BeforeCheckIn();
                                return;
                            }
                            // Before the window opens, the message names the opening time. After
                            // it closes, the next branch names the closing time.
                            if (CheckInStartDate > currentTimeStamp)
                            {
                                // Formatting uses en-US so the date layout inside the resource
                                // string does not depend on the device culture. The time zone name
                                // is the local one in force on the date shown.
                                NotAvailableText = string.Format(new CultureInfo("en-US"), AppResources.CheckInNotAvailableForThisTicketUntilTimeWithTimeZoneOnDate, DateTimeOffset.FromUnixTimeMilliseconds(CheckInStartDate.Value).ToLocalTime(), CheckInHelper.LocalTimeZoneName(CheckInStartDate.Value));
                            }
                            else if (CheckInEndDate < currentTimeStamp)
                            {
                                // Uses the same en-US formatting and local time zone name as the
                                // opening-time message, applied to the end bound.
                                NotAvailableText = string.Format(new CultureInfo("en-US"), AppResources.CheckInNotAvailableForThisAttendeeEndedAtTimeWithTimeZoneOnDate, DateTimeOffset.FromUnixTimeMilliseconds(CheckInEndDate.Value).ToLocalTime(), CheckInHelper.LocalTimeZoneName(CheckInEndDate.Value));
                            }
                        }
                        else
                        {
                            // Without a window, any earlier known check-in triggers the repeat
                            // popup, whatever its day.
                            if (IsCheckIn && CheckInDate != null)
                            {
                                await PopupNavigation.Instance.PushAsync(new DoubleCheckInPopup(this));
                                return;
                            }
                        }
                        // Reached only for a variant whose window was not open; an in-window or
                        // no-window check-in has already returned or fallen through to
                        // BeforeCheckIn.
                        if (!string.IsNullOrWhiteSpace(NotAvailableText))
                        {
                            await PushCheckInNotAvailableAsync(NotAvailableText);
                            return;
                        }

                    }

                    // Reached when the row has no variant, or when a one-sided window produced no
                    // message. These flags are set before the final repeat test and the send.
                    // CheckIn clears IsDoubleCheckin after a result other than NoNetwork.
                    App.IsAfterQR = false;

                    App.IsDoubleCheckin = true;



                    // On this path a repeat is detected only when the stored check-in passes the
                    // same-day helper test; an older check-in goes straight to BeforeCheckIn.
                    if (IsCheckIn && CheckInDate != null)
                    {
                        if (CheckInDate != null && CheckInHelper.IsCheckInInThisDay(CheckInDate.Value))
                        {
                            await PopupNavigation.Instance.PushAsync(new DoubleCheckInPopup(this));
                            return;
                        }
                    }

                    await BeforeCheckIn();
                });
            }
        }

        /// <summary>
        /// Subscribes to the popup view model's Status message before pushing the popup, so its
        /// answer cannot be missed. The handler pops the top popup and unsubscribes, so the next
        /// call starts with a fresh subscription.
        /// </summary>
        async Task PushCheckInNotAvailableAsync(string description)
        {
            var popup = new CheckInNotAvailable(description);

            MessagingCenter.Subscribe<CheckInNotAvailableViewModel, bool>(this, "Status", async (sender, arg) =>
            {
                if (!isInNotAvailableClick)
                {
                    isInNotAvailableClick = true;
                    // Pops only when a popup is open, so a popup closed another way does not lead
                    // to popping an empty stack.
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync();
                    }

                    MessagingCenter.Unsubscribe<CheckInNotAvailableViewModel, bool>(this, "Status");

                    isInNotAvailableClick = false;
                }
            });

            await PopupNavigation.Instance.PushAsync(popup);
        }

        /// <summary>
        /// Routes to the first enabled extra step in this fixed order: details, then attendee
        /// number, then waiver. The send happens only when none is enabled. For each step the busy
        /// flag is released after the modal opens, so the list accepts input again. The repeat
        /// check-in popup runs it too, once confirmed.
        /// </summary>
        public async Task BeforeCheckIn()
        {
            if (App.IsRegDetail)
            {
                await MakePushModalAsync(PageConstants.Pages.AttendeeInformation);
                App.CurrentCheckInViewModel.IsLoad = false;
            }
            else if (App.IsAttendyNum)
            {
                await MakePushModalAsync(PageConstants.Pages.AttendeeId);
                App.CurrentCheckInViewModel.IsLoad = false;
            }
            else if (App.IsWaiverSign)
            {
                await MakePushModalAsync(PageConstants.Pages.Waiver);
                App.CurrentCheckInViewModel.IsLoad = false;
            }
            else
            {
                await CheckIn();
            }
        }
        public static System.Object lockObj = new System.Object();
        /// <summary>
        /// Builds one request from App.CurrentCheckInItemViewModel, which UpdateData or the
        /// check-out command set. The device id becomes an empty string when App.DeviceName is null
        /// or empty, and no signature image data or email request is sent.
        /// </summary>
        async Task CheckIn()
        {     
            CheckInRequest data = new CheckInRequest
            {
                ErrorMessage = null,
                Uuid = App.CurrentCheckInItemViewModel.Uuid,
                RegistrantId = App.CurrentCheckInItemViewModel.RegistrantId,
                SignatureImageUrl = App.CurrentCheckInItemViewModel.SignatureImageUrl,
                SignatureImageBase64 = null,
                DeviceId = string.IsNullOrEmpty(App.DeviceName) ? "" : App.DeviceName,
                CheckinEmailRequested = false,
                BibNumber = App.CurrentCheckInItemViewModel.Bib
            };
            
            // SendCheckIn takes a list; here it holds exactly this one request.
            DataLoadStatus result = await CheckInHelper.SendCheckIn(new List<CheckInRequest> { data });


            bool success = result == DataLoadStatus.OK;

            // On NoNetwork the method returns with no vibration or popup and leaves IsLoad and
            // IsDoubleCheckin as they were.
            if (result != DataLoadStatus.NoNetwork)
            {
                // Any other result, a failure included, gives one second of vibration on devices
                // that can vibrate.
                if (CrossVibrate.Current.CanVibrate)
                {
                    CrossVibrate.Current.Vibration(TimeSpan.FromSeconds(1));
                }

                // Success is shown on a server OK or local storage. The busy flag is cleared
                // whatever the result, so the list never stays locked.
                if (success || result == DataLoadStatus.Local)
                {
                    await PopupNavigation.Instance.PushAsync(new CheckInSuccessPopup());
                }

                App.CurrentCheckInViewModel.IsLoad = false;

                App.IsDoubleCheckin = false;
            }
        }

        /// <summary>
        /// Updates the row locally: it marks it checked in, shows the latest check-in text and
        /// stores the time so later repeat tests see it.
        /// </summary>
        public void AfterCheckIn()
        {
            IsCheckIn = true;
            // The text uses en-US with the full month name, a two-digit day, a four-digit year and
            // 12-hour time with AM or PM. The Unix round trip yields the current local time.
            // CheckInDate reads the clock again, so the two values can differ by a few
            // milliseconds.
            LastCheckIn = ("Latest check-in - " + DateTimeOffset.FromUnixTimeMilliseconds(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()).ToLocalTime().ToString("MMMM dd, yyyy - h:mm tt", new CultureInfo("en-US")));
            LastCheckInIsVisible = true;
            // Unix milliseconds, as everywhere else CheckInDate is read or written.
            CheckInDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        }
        #endregion

        #region commands

        ///<summary>
        /// Command - check out the attendee
        ///</summary>
        public ICommand CommandCheckOut
        {
            get
            {
                // Uses the same busy and role guard as check-in and does nothing while a check-out
                // popup is already shown.
                return new Command(() =>
                {
                    if (App.CurrentCheckInViewModel.IsLoad ||
                        App.CurrentCheckInViewModel.IsRefresh ||
                        !IsSwipeEnabled)
                    {
                        return;
                    }

                    if (App.IsCheckOutPopupShow)
                        return;

                    App.IsDoubleCheckin = true;

                    // Only a row that is checked in opens the popup; otherwise the repeat flag set
                    // just above is cleared again.
                    if (IsCheckIn)
                    {
                        App.CurrentCheckInItemViewModel = this;
                        // The push is not awaited, so IsCheckOutPopupShow is set as soon as the
                        // push starts, which blocks a second swipe at once.
                        PopupNavigation.Instance.PushAsync(new CheckOutPopup(this));
                        App.IsCheckOutPopupShow = true;
                    }
                    else
                    {
                        App.IsDoubleCheckin = false;
                    }
                });
            }
        }



        public ICommand CommandAttendeeProfile
        {
            get
            {
                return new Command(async () =>
                {
                    await AttendeeProfileFunc();
                });
            }
        }

        #endregion
        /// <summary>
        /// The setter stores twice the assigned value, so assigning 12.5 stores 25. Writing the
        /// read value back doubles it again.
        /// </summary>
        private double _fs25_2;
        public double Fs25_2
        {
            get => _fs25_2;
            set => SetProperty(ref _fs25_2, value * 2);
        }
        ///<summary>
        /// Constructor
        ///</summary>
        public CheckInItemViewModel()
        {
            // Initialised from the app-wide size, so this field holds double App.Current.Fs25.
            Fs25_2 = App.Current.Fs25;

            // The roles ACCOUNTANT and TIMER disable swiping, which makes both the check-in and
            // the check-out command return at their guard. The profile tap is not affected.
            IsSwipeEnabled = (App.CurrentEventSetupViewModel.RoleType != "ACCOUNTANT") && (App.CurrentEventSetupViewModel.RoleType != "TIMER");

            // The tap opens the attendee profile through CommandAttendeeProfile.
            Tap = new TapGestureRecognizer()
            {
                Command = CommandAttendeeProfile
            };

            // Each row resolves its own repository instances in the constructor, before any
            // command can use them.
            _attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();
            _eventsRepository = DependencyLocator.Resolve<IEventsRepository>();
        }
        public string Bib { get; set; }
        public void UpdateData()
        {
            App.CurrentCheckInItemViewModel = this;
        }
        /// <summary>
        /// Uses the same busy guard as the swipe commands, except for the role test. It raises
        /// IsLoad and makes this row current before navigating, and this class does not clear
        /// IsLoad on this path.
        /// </summary>
        async Task AttendeeProfileFunc()
        {
            if (App.CurrentCheckInViewModel.IsLoad || App.CurrentCheckInViewModel.IsRefresh)
            {
                return;
            }

            App.CurrentCheckInViewModel.IsLoad = true;

            App.CurrentCheckInItemViewModel = this;

            await MakePushAsync(PageConstants.Pages.AttendeeProfile);
        }

        /// <summary>
        /// Modal push from no named source page, used for the extra check-in steps.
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
        /// Same as MakePushModalAsync but with normal navigation, used for the profile page.
        /// </summary>
        private async Task MakePushAsync(PageConstants.Pages page)
        {
            await NavigationService.PushAsync(new NavigationPushInfo
            {
                From = PageConstants.Pages.None,
                To = page,
                Mode = NavigationMode.Normal
            });
        }

        /// <summary>
        /// Copies display values into an AttendeeInformationViewModel. The formatted LastCheckIn
        /// text, not the timestamp, goes into CheckInDate, and LastName goes into SecondName.
        /// </summary>
        AttendeeInformationViewModel Converter(CheckInItemViewModel viewModel)
        {
            return new AttendeeInformationViewModel
            {
                Email = viewModel.Email,
                Name = viewModel.BigName,
                Ticket = viewModel.Ticket,
                CheckInDate = viewModel.LastCheckIn,
                Gender = viewModel.Gender,
                DateBirth = viewModel.DateBirth,
                FirstName = viewModel.FirstName,
                SecondName = viewModel.LastName,
                RegNum = viewModel.RegNum
            };
        }

    }
}
