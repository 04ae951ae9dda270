/*
 * Loads one attendee's registration details into bindable properties for the details page, then
 * drives the next step of check-in. The constructor starts Init in the background. Init reads the
 * attendee record for App.CurrentCheckInItemViewModel from the local database, sorts related
 * product lines into attendee items and event items, builds answer rows, and fetches custom
 * question answers through the form API. The Next command branches on App flags. On the
 * attendee-number or waiver path it stores the edited fulfilled quantities in App state and opens
 * that page modally. Otherwise it saves quantities locally, sends the check-in and the quantity
 * update, and closes the page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.Models.Attendees.RelatedProduct;
using EventCheckIn.DAL.ViewModels;
using EventCheckIn.DAL.ViewModels.Attendees.Registrant;
using EventCheckIn.DAL.ViewModels.CheckIns;
using EventCheckIn.DAL.ViewModels.FulfilledQuantity;
using EventCheckIn.Helpers;
using EventCheckIn.Models;
using EventCheckIn.Services;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using EventCheckIn.Views.Popups;
using Newtonsoft.Json.Linq;
using Plugin.Vibrate;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using static EventCheckIn.Constants.PageConstants;

namespace EventCheckIn.ViewModels
{
    /// <summary>
    /// Relies on BaseViewModel for SetProperty change notification, IsLoad, Title and
    /// NavigationService. It reads and writes static App state, so App.CurrentCheckInItemViewModel
    /// must be set before an instance is created.
    /// </summary>
    public class AttendeeInformationViewModel : BaseViewModel
    {
        private CheckInItemViewModel _checkInItemViewModel;
        private string _name;
        private string _firstName;
        private string _secondName;
        /// <summary>
        /// Default text the view shows until CheckInDate is assigned.
        /// </summary>
        private string _checkInDate = "Not checked in";
        private string _regNum;
        private string _email;
        private string _team;
        private string _ticket;
        private string _id;
        private string _gender;
        private string _dateBirth;
        private bool _isNotEmptyOtherItems;
        private bool _isNotEmptyAttendeeItems;
        private bool _isNotEmptyQuestions;
        private bool _isNotEmptyCustomQuestions;
        private bool _isTeamVisible;
        
        /// <summary>
        /// Guards GoOnAttendeeIdPage against repeated taps while its async work runs. It is
        /// released after the attendee-number and waiver pushes and after a failed check-in.
        /// </summary>
        private bool _isNextClicked;

        /// <summary>
        /// Related product lines whose AttendeeItem is false or null; each row keeps its source
        /// entity in RelatedProductMapStrings.
        /// </summary>
        private List<AttendeeItemViewModel> _itemsEvent;
        /// <summary>
        /// Related product lines whose AttendeeItem is exactly true.
        /// </summary>
        private List<AttendeeItemViewModel> _itemsAttendee;
        /// <summary>
        /// Rows built from the fixed QuestionMap fields by FillQuestionAnswer.
        /// </summary>
        private List<AnswerOnQuestionsViewModel> _answersAttendee;
        /// <summary>
        /// Rows built from the custom questions returned by the form API.
        /// </summary>
        private List<AnswerOnQuestionsViewModel> _answersCustom;

        private EventViewModel _currentEvent;
        
        /// <summary>
        /// The services are resolved once in the constructor through DependencyLocator and are used
        /// by the check-in and quantity paths.
        /// </summary>
        private readonly IFormApiService _formApiService;
        private IAttendeesRepository _attendeesRepository;
        private IInvoiceApiService _invoiceApiService;
        
        /// <summary>
        /// Each read of this property builds a new Command. The _isNextClicked flag, not the
        /// command, prevents overlapping runs.
        /// </summary>
        public ICommand NextCommand => new Command(GoOnAttendeeIdPage);
        public ICommand BackButtonCommand => new Command(async () => await BackButtonPopups());
        
        /// <summary>
        /// The view reads these flags to decide whether to show each list section. Init sets them
        /// from the built lists.
        /// </summary>
        public bool IsNotEmptyOtherItems
        {
            get => _isNotEmptyOtherItems;
            set => SetProperty(ref _isNotEmptyOtherItems, value);
        }
        
        public bool IsNotEmptyAttendeeItems
        {
            get => _isNotEmptyAttendeeItems;
            set => SetProperty(ref _isNotEmptyAttendeeItems, value);
        }
        
        public bool IsNotEmptyQuestions
        {
            get => _isNotEmptyQuestions;
            set => SetProperty(ref _isNotEmptyQuestions, value);
        }
        
        public bool IsNotEmptyCustomQuestions
        {
            get => _isNotEmptyCustomQuestions;
            set => SetProperty(ref _isNotEmptyCustomQuestions, value);
        }
        
        public bool IsTeamVisible
        {
            get => _isTeamVisible;
            set => SetProperty(ref _isTeamVisible, value);
        }

        /// <summary>
        /// Clears the pending quantity list first, so a later CheckInNext does not send quantities
        /// that SaveStaticItems stored for this abandoned visit. It then closes the modal page
        /// without animation.
        /// </summary>
        public async Task BackButtonPopups()
        {
            App.CurrentRequestFulfilledQuantityList = null;
            await NavigationService.PopModalAsync(false);
        }

        /// <summary>
        /// Returns before any data is loaded, because Init runs on the thread pool and is not
        /// awaited. Bound properties fill in later through SetProperty notifications.
        /// </summary>
        public AttendeeInformationViewModel()
        {
            Title = AppResources.AttendeeDetails;
            _attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();
            _invoiceApiService = DependencyLocator.Resolve<IInvoiceApiService>();
            _formApiService = DependencyLocator.Resolve<IFormApiService>();

            // Resets the shared double check-in flag each time this page model is created.
            App.IsDoubleCheckin = false;
            // Fire-and-forget start: the Task returned by Task.Run is not kept.
            Task.Run(async () => await Init());
        }
        
        private async Task Init()
        {
            try
            {
                // Stays true for the whole load. The finally block clears it whether loading
                // succeeds or throws.
                IsLoad = true;

                var attendeesRepository = DependencyLocator.Resolve<IAttendeesRepository>();
                AttendeeListInfo attendeeListInfo;
                // The context is disposed right after the read, so the returned entities are used
                // detached. UpdateItems later saves them through new contexts.
                using (var applicationContext = new ApplicationContext())
                {
                    // Looks the record up by the ProductId and RegistrationId of the shared
                    // current item.
                    attendeeListInfo = await attendeesRepository.GetAttendeeListInfoAsync(
                        App.CurrentCheckInItemViewModel.ProductId,
                        App.CurrentCheckInItemViewModel.RegistrationId,
                        applicationContext);
                }

                // Copies values from the record back onto the shared App item, so later pages and
                // the check-in request use the stored registration number, bib, device and
                // signature URL.
                App.CurrentCheckInItemViewModel.RegNum = attendeeListInfo.RegistrationNumber;
                App.CurrentCheckInItemViewModel.Bib = attendeeListInfo.BibNumber;
                // A null or empty App.DeviceName becomes an empty string, so DeviceId is never
                // null here.
                App.CurrentCheckInItemViewModel.DeviceId = string.IsNullOrEmpty(App.DeviceName)
                    ? string.Empty
                    : App.DeviceName;
                App.CurrentCheckInItemViewModel.SignatureImageUrl = attendeeListInfo.SignatureImageUrl;

                // Mirrors the shared item into bindable properties. RegNum picks up the value
                // copied from the record just above.
                FirstName = App.CurrentCheckInItemViewModel.FirstName;
                SecondName = App.CurrentCheckInItemViewModel.LastName;
                Email = App.CurrentCheckInItemViewModel.Email;
                Team = App.CurrentCheckInItemViewModel.Team;
                IsTeamVisible = App.CurrentCheckInItemViewModel.TeamIsVisible;
                DateBirth = App.CurrentCheckInItemViewModel.DateBirth;
                Gender = App.CurrentCheckInItemViewModel.Gender;
                RegNum = App.CurrentCheckInItemViewModel.RegNum;
                Ticket = App.CurrentCheckInItemViewModel.Ticket;
                
                List<AttendeeItemViewModel> itemsEvent =
                    new List<AttendeeItemViewModel>();
                List<AttendeeItemViewModel> itemsAttendee =
                    new List<AttendeeItemViewModel>();
                List<AnswerOnQuestionsViewModel> answersAttendee;
                // Builds one row per related product string across all maps. With Quantity 3, Name
                // "Shirt" and Value "M", the title is "3 Shirt (M)". With Quantity 1 or 0 it is
                // "Shirt (M)".
                foreach (var relatedProductMap in attendeeListInfo.RelatedProductMaps)
                {
                    foreach (var item in relatedProductMap.RelatedProductMapStrings)
                    {
                        string title = string.Empty;
                        if (item.Quantity > 1)
                            title = item.Quantity + " " + item.Name + " (" + item.Value + ")";
                        else
                            title = item.Name + " (" + item.Value + ")";
                        
                        // Comparing to true handles a nullable flag: only true goes to the
                        // attendee list, and both false and null go to the event list.
                        List<AttendeeItemViewModel> currentListItemsVM =
                            item.AttendeeItem == true ? itemsAttendee : itemsEvent;
                        // OrderLineId must have a value. Calling .Value on a null one throws, and
                        // the catch block below reports and rethrows.
                        currentListItemsVM.Add(new AttendeeItemViewModel
                        {
                            Title = title,
                            OrderLineId = item.OrderLineId.Value,
                            Quantity = (int)item.Quantity,
                            FullFillQuantity = (int)item.FulfilledQuantity,
                            RelatedProductMapStrings = item
                        });
                    }
                }

                // Starts with empty lists, so when QuestionAnswerMap is null the Any checks give
                // false and the bound lists are never null.
                answersAttendee = new List<AnswerOnQuestionsViewModel>();
                var customAnswers = new List<AnswerOnQuestionsViewModel>();
                if (attendeeListInfo.QuestionAnswerMap != null) {
                    answersAttendee = FillQuestionAnswer(attendeeListInfo.QuestionAnswerMap);
                }
                // Computed from the local lists before the properties are assigned, so each flag
                // matches the list it guards.
                IsNotEmptyOtherItems = itemsEvent.Any();
                IsNotEmptyAttendeeItems = itemsAttendee.Any();
                IsNotEmptyQuestions = answersAttendee.Any();
                
                ItemsEvent = itemsEvent;
                ItemsAttendee = itemsAttendee;
                AnswersAttendee = answersAttendee;
                
                // Builds the request options as a JSON object and sends its text form. The key
                // names are part of the payload, so changing a key string changes what is sent.
                JObject properties = new JObject
                {
                    ["productId"] = App.CurrentCheckInItemViewModel.ProductId,
                    ["id"] = attendeeListInfo.ProductVariantId,
                    ["assingingBibNumbers"] = true,
                    ["attendeeSelfie"] = true,
                    ["registrationDetails"] = true,
                    ["waiverSign"] = true,
                    ["appliesAllVariants"] = true
                };
                // A null RegistrantId is passed as 0 through GetValueOrDefault.
                var attendeeDetailsDto = await _formApiService.GetAttendeeDetailsSpecial(attendeeListInfo.RegistrantId.GetValueOrDefault(), properties.ToString());

                // A null result or null CustomQuestions leaves customAnswers empty, so the custom
                // section stays hidden.
                if (attendeeDetailsDto?.CustomQuestions != null)
                {
                    foreach (var prop in attendeeDetailsDto.CustomQuestions)
                    {
                        // Each child is cast to JProperty. A child of another token type fails the
                        // explicit cast and throws, so the null check covers only null children. A
                        // property "Shirt size" with value "M" becomes a row with Name "Shirt
                        // size" and Value "M".
                        JProperty jProp = (JProperty)prop;
                        if (jProp != null)
                        {
                            customAnswers.Add(new AnswerOnQuestionsViewModel
                            {
                                Name = jProp.Name,
                                Value = jProp.Value.ToString()
                            });
                        }
                    }    
                }
                
                AnswersCustom = customAnswers;
                IsNotEmptyCustomQuestions = customAnswers.Any();
            } catch (Exception exception) {
                // Reports the full exception text, with the message and source as one dictionary
                // entry, and then rethrows. The load therefore still fails after tracking.
                App.TrackEvent(exception.ToString(), new Dictionary<string, string> {
                    {exception.Message, exception.Source}
                });
                throw exception;
            } finally {
                IsLoad = false;
            }
        }

        /// <summary>
        /// Adds a row only for fields that are not null or empty, always in this fixed order with
        /// fixed English labels. If only Country and City are set, the result is two rows: Country,
        /// then City. The caller must pass a non-null map.
        /// </summary>
        private List<AnswerOnQuestionsViewModel> FillQuestionAnswer(QuestionMap questionAnswerMap)
        {
            List<AnswerOnQuestionsViewModel> answers = new List<AnswerOnQuestionsViewModel>();
            if (!string.IsNullOrEmpty(questionAnswerMap.DateOfBirth))
            {
                answers.Add(new AnswerOnQuestionsViewModel
                {
                    Name = "Date of Birth",
                    Value = questionAnswerMap.DateOfBirth
                });
            }
            if (!string.IsNullOrEmpty(questionAnswerMap.Gender))
            {
                answers.Add(new AnswerOnQuestionsViewModel
                {
                    Name = "Gender",
                    Value = questionAnswerMap.Gender
                });
            }
            if (!string.IsNullOrEmpty(questionAnswerMap.Country))
            {
                answers.Add(new AnswerOnQuestionsViewModel
                {
                    Name = "Country",
                    Value = questionAnswerMap.Country
                });
            }
            if (!string.IsNullOrEmpty(questionAnswerMap.AddressLine1))
            {
                answers.Add(new AnswerOnQuestionsViewModel
                {
                    Name = "Address 1",
                    Value = questionAnswerMap.AddressLine1
                });
            }
            if (!string.IsNullOrEmpty(questionAnswerMap.AddressLine2))
            {
                answers.Add(new AnswerOnQuestionsViewModel
                {
                    Name = "Address 2",
                    Value = questionAnswerMap.AddressLine2
                });
            }
            if (!string.IsNullOrEmpty(questionAnswerMap.City))
            {
                answers.Add(new AnswerOnQuestionsViewModel
                {
                    Name = "City",
                    Value = questionAnswerMap.City
                });
            }
            if (!string.IsNullOrEmpty(questionAnswerMap.StateRegionProvince))
            {
                answers.Add(new AnswerOnQuestionsViewModel
                {
                    Name = "State Region(Province)",
                    Value = questionAnswerMap.StateRegionProvince
                });
            }
            if (!string.IsNullOrEmpty(questionAnswerMap.PostalCodeZip))
            {
                answers.Add(new AnswerOnQuestionsViewModel
                {
                    Name = "Postal Code(Zip)",
                    Value = questionAnswerMap.PostalCodeZip
                });
            }
            if (!string.IsNullOrEmpty(questionAnswerMap.Phone))
            {
                answers.Add(new AnswerOnQuestionsViewModel
                {
                    Name = "Phone",
                    Value = questionAnswerMap.Phone
                });
            }
            
            return answers;
        }

        #region Properties
        public CheckInItemViewModel CheckInItemViewModel
        {
            get => _checkInItemViewModel;
            set => SetProperty(ref _checkInItemViewModel, value);
        }
        
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        
        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        public string SecondName
        {
            get => _secondName;
            set => SetProperty(ref _secondName, value);
        }

        public string CheckInDate
        {
            get => _checkInDate;
            set => SetProperty(ref _checkInDate, value);
        }

        public string RegNum
        {
            get => _regNum;
            set => SetProperty(ref _regNum, value);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public string Team
        {
            get => _team;
            set => SetProperty(ref _team, value);
        }

        public string Ticket
        {
            get => _ticket;
            set => SetProperty(ref _ticket, value);
        }

        public string Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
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

        /// <summary>
        /// Shows "CHECK IN" only when IsRegDetail is true and neither IsAttendyNum nor IsWaiverSign
        /// is set. That matches the branch of GoOnAttendeeIdPage that checks in directly. In every
        /// other case it shows "NEXT". Because the value is computed on read and raises no change
        /// notification, the view sees it only when it binds.
        /// </summary>
        public string CheckInText => App.IsRegDetail && App.IsAttendyNum == false && App.IsWaiverSign == false
            ? "CHECK IN"
            : "NEXT";
        
        public List<AttendeeItemViewModel> ItemsEvent
        {
            get => _itemsEvent;
            set => SetProperty(ref _itemsEvent, value);
        }

        public List<AttendeeItemViewModel> ItemsAttendee
        {
            get => _itemsAttendee;
            set => SetProperty(ref _itemsAttendee, value);
        }

        public List<AnswerOnQuestionsViewModel> AnswersAttendee
        {
            get => _answersAttendee;
            set => SetProperty(ref _answersAttendee, value);
        }

        public List<AnswerOnQuestionsViewModel> AnswersCustom
        {
            get => _answersCustom;
            set => SetProperty(ref _answersCustom, value);
        }

        #endregion
        
        /// <summary>
        /// Switches navigation to HostEvents outside the master-detail layout, then pushes a
        /// normal, non-modal page. Because the method is async void, a caller cannot await it or
        /// observe its exceptions.
        /// </summary>
        private async void PushPage(Pages from, Pages to)
        {
            NavigationService.SetPageWithoutMasterDetail(Pages.HostEvents);
            await NavigationService.PushAsync(new NavigationPushInfo
            {
                From = from,
                To = to,
                Mode = NavigationMode.Normal
            });
        }

        /// <summary>
        /// Runs as the command handler, so it is async void. IsAttendyNum is tested first, so when
        /// both flags are set the attendee-number page wins over the waiver page.
        /// </summary>
        private async void GoOnAttendeeIdPage()
        {
            if (_isNextClicked == false)
            {
                _isNextClicked = true;

                IsLoad = true;

                if (App.IsAttendyNum)
                {
                    // Must finish before the push, so the next page finds
                    // App.CurrentRequestFulfilledQuantityList and App.RelatedProductMapStringsArr
                    // already set.
                    await SaveStaticItems();
                    await MakePushModalAsync(Pages.AttendeeId);
                    // Sent after the page has been pushed, with this instance as the sender, for
                    // any subscriber to "ReloadCamera".
                    MessagingCenter.Send(this, "ReloadCamera");
                    IsLoad = false;
                    _isNextClicked = false;
                }
                else if (App.IsWaiverSign)
                {
                    await SaveStaticItems();
                    await MakePushModalAsync(Pages.Waiver);
                    IsLoad = false;
                    _isNextClicked = false;
                }
                else
                {
                    // On the direct path, UpdateItems writes the edited quantities to the local
                    // database and fills the pending request list. CheckInNext then sends them.
                    IsLoad = true;
                    await UpdateItems();
                    await CheckInNext();
                }
            }
        }
        
        /// <summary>
        /// Opens the given page modally with no source page.
        /// </summary>
        private async Task MakePushModalAsync(Pages page)
        {
            await NavigationService.PushAsync(new NavigationPushInfo
            {
                From = Pages.None,
                To = page,
                Mode = NavigationMode.Modal
            });
        }
        
        /// <summary>
        /// Checkin on attendee details page
        /// </summary>
        private async Task CheckInNext()
        {
            // Builds a single check-in request from the shared current item. The signature, bib
            // and waivers are left null, and no check-in email is requested.
            var checkInRequests = new List<CheckInRequest>
            {
                new CheckInRequest
                {
                    ErrorMessage = null,
                    Uuid = App.CurrentCheckInItemViewModel.Uuid,
                    RegistrantId = App.CurrentCheckInItemViewModel.RegistrantId,
                    SignatureImageUrl = null,
                    SignatureImageBase64 = null,
                    DeviceId = string.IsNullOrEmpty(App.DeviceName)
                        ? string.Empty
                        : App.DeviceName,
                    BibNumber = null,
                    SignedWaivers = null,
                    CheckinEmailRequested = false
                }
            };
            // Treats OK and Local as success and shows the popup for them. Failed stops at the
            // check below. Any other status continues the flow but shows no popup.
            DataLoadStatus resultUpdate = await CheckInHelper.SendCheckIn(checkInRequests);
            var httpStatusCodeOK = resultUpdate == DataLoadStatus.OK;

            // Stops on failure, so no quantities are sent and the pending list in App is kept. The
            // Next guard is released, so the check-in can be tried again from this page.
            if (resultUpdate == DataLoadStatus.Failed)
            {
                IsLoad = false;
                _isNextClicked = false;
                return;
            }
            
            //Update fulfilled quanity
            if (App.CurrentRequestFulfilledQuantityList != null 
                && App.CurrentRequestFulfilledQuantityList.RequestFulfilledQuantity != null 
                && App.CurrentRequestFulfilledQuantityList.RequestFulfilledQuantity.Any())
            {
                // Re-reads and saves the related product records before the bulk API call sends
                // the pending list built earlier.
                await UpdateFullfiledQuantity();
                await _invoiceApiService.UpdateFulfilledQuantityBulk(App.CurrentRequestFulfilledQuantityList);
            }
            
            // Marks the shared item checked in. The timestamp uses local time in en-US format,
            // with full month name and 12-hour clock, whatever the device culture.
            if (App.CurrentCheckInItemViewModel != null)
            {
                App.CurrentCheckInItemViewModel.IsCheckIn = true;
                App.CurrentCheckInItemViewModel.LastCheckIn = "Latest check-in - " +
                                                              DateTimeOffset.UtcNow.ToLocalTime().ToString(
                                                                  "MMMM dd, yyyy - h:mm tt", new CultureInfo("en-US"));
                App.CurrentCheckInItemViewModel.LastCheckInIsVisible = true;
            }
            // Cleared after sending, so the next attendee starts with no pending quantities.
            App.CurrentRequestFulfilledQuantityList = null;
            //Vibrate
            if (CrossVibrate.Current.CanVibrate)
                CrossVibrate.Current.Vibration(TimeSpan.FromSeconds(1));
            
            // The modal page is closed before the success popup, so the popup appears over the
            // page underneath.
            await GoToRootPage();
            
            if (httpStatusCodeOK || resultUpdate == DataLoadStatus.Local)
            {
                //Show modal page about success check in
                await PopupNavigation.Instance.PushAsync(new CheckInSuccessPopup());
            }
            IsLoad = false;
        }

        /// <summary>
        /// Closes the current modal page without animation.
        /// </summary>
        private async Task GoToRootPage()
        {
            await NavigationService.PopModalAsync(false);
        }

        //Save static items for next pages
        private async Task SaveStaticItems()
        {
            // Queues the IsLoad update onto the UI thread. The await waits only for the queueing,
            // not for the property to change.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoad = true;
                });
            });
            
            // The && operators bind tighter than ||. The method returns when both lists are null
            // or both are empty. In that case App state keeps whatever it held before.
            if (ItemsEvent == null && ItemsAttendee == null || !ItemsEvent.Any() && !ItemsAttendee.Any())
            {
                return;
            }
            
            var requestFullFillQuantityList = new RequestFulfilledQuantityList();
            var requestFullFillQuantityArr = new List<RequestFulfilledQuantity>();
            // Builds new RelatedProductMapString objects carrying the edited FullFillQuantity. The
            // entities held by the rows are not modified on this path, so nothing is saved to the
            // database here.
            List<RelatedProductMapString> stringProductWithFulfilledQuantity = new List<RelatedProductMapString>();
            if (ItemsEvent != null && ItemsEvent.Any())
            {
                foreach (var item in ItemsEvent)
                {
                    var productWithFulfilledQuantity = new RelatedProductMapString
                    {
                        RelatedProductMap = item.RelatedProductMapStrings.RelatedProductMap,
                        RegistrationId = item.RelatedProductMapStrings.RegistrationId,
                        AttendeeItem = item.RelatedProductMapStrings.AttendeeItem,
                        FulfilledQuantity = item.FullFillQuantity,
                        Locale = item.RelatedProductMapStrings.Locale,
                        Name = item.RelatedProductMapStrings.Name,
                        OrderLineId = item.RelatedProductMapStrings.OrderLineId,
                        ProductId = item.RelatedProductMapStrings.ProductId,
                        Quantity = item.RelatedProductMapStrings.Quantity,
                        RelatedProductMapId = item.RelatedProductMapStrings.RelatedProductMapId,
                        RelatedProductMapStringId = item.RelatedProductMapStrings.RelatedProductMapStringId,
                        Required = item.RelatedProductMapStrings.Required,
                        Value = item.RelatedProductMapStrings.Value,
                        VariantId = item.RelatedProductMapStrings.VariantId
                    };
                    stringProductWithFulfilledQuantity.Add(productWithFulfilledQuantity);
                    // A request entry matching each copied string, keyed by OrderLineId.
                    requestFullFillQuantityArr.Add(new RequestFulfilledQuantity
                    {
                        ErrorMessage = null,
                        OrderLineId = item.OrderLineId,
                        FulfilledQuantity = item.FullFillQuantity
                    });
                }
            }
            
            if (ItemsAttendee != null && ItemsAttendee.Any())
            {
                foreach (var item in ItemsAttendee)
                {
                    var productWithFulfilledQuantity = new RelatedProductMapString
                    {
                        RelatedProductMap = item.RelatedProductMapStrings.RelatedProductMap,
                        RegistrationId = item.RelatedProductMapStrings.RegistrationId,
                        AttendeeItem = item.RelatedProductMapStrings.AttendeeItem,
                        FulfilledQuantity = item.FullFillQuantity,
                        Locale = item.RelatedProductMapStrings.Locale,
                        Name = item.RelatedProductMapStrings.Name,
                        OrderLineId = item.RelatedProductMapStrings.OrderLineId,
                        ProductId = item.RelatedProductMapStrings.ProductId,
                        Quantity = item.RelatedProductMapStrings.Quantity,
                        RelatedProductMapId = item.RelatedProductMapStrings.RelatedProductMapId,
                        RelatedProductMapStringId = item.RelatedProductMapStrings.RelatedProductMapStringId,
                        Required = item.RelatedProductMapStrings.Required,
                        Value = item.RelatedProductMapStrings.Value,
                        VariantId = item.RelatedProductMapStrings.VariantId
                    };
                    stringProductWithFulfilledQuantity.Add(productWithFulfilledQuantity);
                    requestFullFillQuantityArr.Add(new RequestFulfilledQuantity
                    {
                        ErrorMessage = null,
                        OrderLineId = item.OrderLineId,
                        FulfilledQuantity = item.FullFillQuantity
                    });
                }
            }
            
            requestFullFillQuantityList.RequestFulfilledQuantity = requestFullFillQuantityArr;

            // Published on App for the attendee-number or waiver page. CheckInNext or
            // BackButtonPopups clears it later.
            App.CurrentRequestFulfilledQuantityList = requestFullFillQuantityList;
            App.RelatedProductMapStringsArr = stringProductWithFulfilledQuantity;
        }

        /// <summary>
        /// Unlike SaveStaticItems, this writes the edited quantities into the row entities
        /// themselves. Each one is saved in its own context, one SaveChangesAsync per item. Two
        /// event rows and one attendee row give three contexts, three saves and three request
        /// entries.
        /// </summary>
        private async Task UpdateItems()
        {
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoad = true;
                });
            });
            
            // Same guard as in SaveStaticItems: it returns when both lists are null or both are
            // empty.
            if (ItemsEvent == null && ItemsAttendee == null || !ItemsEvent.Any() && !ItemsAttendee.Any())
            {
                return;
            }
            
            var requestFullFillQuantityList = new RequestFulfilledQuantityList();
            var requestFullFillQuantityArr = new List<RequestFulfilledQuantity>();

            if (ItemsEvent != null && ItemsEvent.Any())
            {
                foreach (var item in ItemsEvent)
                {
                    item.RelatedProductMapStrings.FulfilledQuantity = item.FullFillQuantity;
                    using (var context = new ApplicationContext())
                    {
                        // The entity came from the context that Init disposed, so it is attached
                        // to this new context with Update before saving.
                        context.Update(item.RelatedProductMapStrings);
                        await context.SaveChangesAsync();
                    }
                    requestFullFillQuantityArr.Add(new RequestFulfilledQuantity
                    {
                        ErrorMessage = null,
                        OrderLineId = item.OrderLineId,
                        FulfilledQuantity = item.FullFillQuantity
                    });
                }
            }

            if (ItemsAttendee != null && ItemsAttendee.Any())
            {
                foreach (var item in ItemsAttendee)
                {
                    item.RelatedProductMapStrings.FulfilledQuantity = item.FullFillQuantity;
                    using (var context = new ApplicationContext())
                    {
                        context.Update(item.RelatedProductMapStrings);
                        await context.SaveChangesAsync();
                    }
                    requestFullFillQuantityArr.Add(new RequestFulfilledQuantity
                    {
                        ErrorMessage = null,
                        OrderLineId = item.OrderLineId,
                        FulfilledQuantity = item.FullFillQuantity
                    });
                }
            }

            requestFullFillQuantityList.RequestFulfilledQuantity = requestFullFillQuantityArr;

            // Only the pending request list is published here. RelatedProductMapStringsArr is set
            // only by SaveStaticItems.
            App.CurrentRequestFulfilledQuantityList = requestFullFillQuantityList;
        }
        
        /// <summary>
        /// Reads the attendee record again in one context and saves every related product string
        /// through that same context, one save per item.
        /// </summary>
        private async Task UpdateFullfiledQuantity()
        {
            using (var context = new ApplicationContext())
            {
                var attendeeListInfo = await _attendeesRepository.GetAttendeeListInfoAsync(
                    App.CurrentCheckInItemViewModel.ProductId,
                    App.CurrentCheckInItemViewModel.RegistrationId,
                    context);

                List<AttendeeItemViewModel> productsWithFulfilledQuantity =
                    new List<AttendeeItemViewModel>();
                foreach (var relatedProductMap in attendeeListInfo.RelatedProductMaps)
                {
                    foreach (var item in relatedProductMap.RelatedProductMapStrings)
                    {
                        string title = string.Empty;
                        // Uses the same title and row mapping as Init.
                        if (item.Quantity > 1)
                            title = item.Quantity + " " + item.Name + " (" + item.Value + ")";
                        else
                            title = item.Name + " (" + item.Value + ")";
                        
                        productsWithFulfilledQuantity.Add(new AttendeeItemViewModel
                        {
                            Title = title,
                            OrderLineId = item.OrderLineId.Value,
                            Quantity = (int)item.Quantity,
                            FullFillQuantity = (int)item.FulfilledQuantity,
                            RelatedProductMapStrings = item
                        });
                    }
                }

                // Each FullFillQuantity comes from the entity just read, so the value written back
                // is the one already stored, such as the values UpdateItems saved earlier.
                foreach (var item in productsWithFulfilledQuantity)
                {
                    item.RelatedProductMapStrings.FulfilledQuantity = item.FullFillQuantity;
                    context.Update(item.RelatedProductMapStrings);
                    await context.SaveChangesAsync();
                }
            }
        }
    }
}
