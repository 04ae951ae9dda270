/*
 * Shows one attendee's profile and lets staff record how many of each related product has been
 * handed out. The constructor starts Init on a background task. Init reads the attendee for the
 * product and registration held in App.CurrentCheckInItemViewModel, copies the display values into
 * bindable properties and builds one AttendeeItemViewModel per related product string. Loading and
 * visibility flags are switched through Device.BeginInvokeOnMainThread, so the content stays
 * hidden until Init ends. On back navigation, UpdateItems writes each item's fulfilled quantity to
 * the local database and sends them all in one bulk request before the page is popped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.ViewModels;
using EventCheckIn.DAL.ViewModels.Errors;
using EventCheckIn.DAL.ViewModels.FulfilledQuantity;
using EventCheckIn.Models;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.DAL.Models.Attendees.RelatedProduct;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using Microsoft.EntityFrameworkCore;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels
{
    public class AttendeeProfileViewModel : BaseViewModel
    {
        private string _name;
        private string _firstName;
        private string _secondName;
        private string _checkInDate;
        private string _regNum;
        private string _email;
        private string _eventTypeString;
        private string _ticket;
        private string _team;
        private string _id;
        private bool _isIdVisible;
        private bool _complexIdVisible;
        private bool _isAllVisible;
        private bool _isTeamVisible;
        private List<AttendeeItemViewModel> _items;
        private IInvoiceApiService _invoiceApiService;
        private IAttendeesRepository _attendeesRepository;

        /// <summary>
        /// Init never sets this directly: the IsCheckIn and IsIdVisible setters each recompute it
        /// as the AND of the two, so it is true only for a checked-in attendee who has a bib.
        /// </summary>
        public bool ComplexIdVisible
        {
            get => _complexIdVisible;
            set => SetProperty(ref _complexIdVisible, value);
        }
        public string BigName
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

        public string EventTypeString
        {
            get => _eventTypeString;
            set => SetProperty(ref _eventTypeString, value);
        }

        public string Ticket
        {
            get => _ticket;
            set => SetProperty(ref _ticket, value);
        }

        public string Team
        {
            get => _team;
            set => SetProperty(ref _team, value);
        }

        public bool IsTeamVisible
        {
            get => _isTeamVisible;
            set => SetProperty(ref _isTeamVisible, value);
        }
        public string Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        /// <summary>
        /// Refreshes ComplexIdVisible from the new value and the current IsIdVisible. For example,
        /// IsCheckIn false makes ComplexIdVisible false even when a bib exists.
        /// </summary>
        public bool IsCheckIn
        {
            get => _isCheckIn;
            set
            {
                SetProperty(ref _isCheckIn, value);
                ComplexIdVisible = value && IsIdVisible;
            }
        }
        /// <summary>
        /// Mirrors the IsCheckIn setter, so the pair stays consistent whichever is set last; Init
        /// sets IsCheckIn first and then this.
        /// </summary>
        public bool IsIdVisible
        {
            get => _isIdVisible;
            set
            {
                SetProperty(ref _isIdVisible, value);
                ComplexIdVisible = value && IsCheckIn;
            }
        }

        public bool IsAllVisible
        {
            get => _isAllVisible;
            set => SetProperty(ref _isAllVisible, value);
        }

        public bool IsItemsVisible
        {
            get => _isItemsVisible;
            set => SetProperty(ref _isItemsVisible, value);
        }

        public List<AttendeeItemViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        private bool _isCheckIn = true;
        private bool _isItemsVisible = true;


        /// <summary>
        /// Resolves both services, sets App.IsMenu to false so BackButtonPopups takes the
        /// save-and-pop path, and asks the toolbar to reload. Init then starts without being
        /// awaited, so the constructor returns before any data is loaded.
        /// </summary>
        public AttendeeProfileViewModel()
        {
            Title = "Attendee Profile";
            App.IsMenu = false;
            _attendeesRepository = EventCheckIn.ViewModels.Base.DependencyLocator.Resolve<IAttendeesRepository>();
            _invoiceApiService = EventCheckIn.ViewModels.Base.DependencyLocator.Resolve<Services.Interfaces.IInvoiceApiService>();
            MessagingCenter.Send<object, bool>(this, "ReloadToolbar", true);
            Task.Run(async () =>
            {
                await Init();
            });
        }
        public ICommand BackButtonCommand =>
            new Command(async () => await BackButtonPopups());
        /// <summary>
        /// When App.IsMenu is true, only the menu is shown. Otherwise the quantities are saved and
        /// sent, App.IsInvalidQR is cleared and the page is popped in both outcomes of the bulk
        /// call, after which App.IsMenu is set back to true.
        /// </summary>
        public async Task BackButtonPopups()
        {
            if (App.IsMenu == true)
                NavigationService.ShowMenu();
            else
            {
                var err = await DissFunc();
                App.IsInvalidQR = false;
                if (err is null)
                {
                    await NavigationService.PopAsync();
                }
                else
                    await NavigationService.PopAsync();
                App.IsMenu = true;
            }
        }
        /// <summary>
        /// Turns the loading indicator on before saving; it is not turned off here because the
        /// caller leaves the page afterwards.
        /// </summary>
        private async Task<ErrorMessageDto> DissFunc()
        {
            IsLoad = true;
            return await UpdateItems();
        }
        
        /// <summary>
        /// Returns null without any database or network work when Items is null or empty. Otherwise
        /// it copies each item's FullFillQuantity into its RelatedProductMapStrings entity and
        /// saves it, adding one RequestFulfilledQuantity per saved item keyed by OrderLineId. The
        /// list then goes to UpdateFulfilledQuantityBulk in one call, whose ErrorMessageDto is
        /// returned.
        /// </summary>
        private async Task<ErrorMessageDto> UpdateItems()
        {
            if (Items != null && Items.Any())
            {
                // A fresh context is opened here. Update attaches each entity to it as modified,
                // so the values are written even though the entities were loaded through another
                // context in Init.
                using (var context = new ApplicationContext())
                {
                    RequestFulfilledQuantityList requestFullFillQuantityList = new RequestFulfilledQuantityList();
                    List<RequestFulfilledQuantity> requestFullFillQuantityArr = new List<RequestFulfilledQuantity>();
                    foreach (var item in Items)
                    {
                        item.RelatedProductMapStrings.FulfilledQuantity = item.FullFillQuantity;
                        context.Update(item.RelatedProductMapStrings);
                        // Saving inside the loop commits each item separately, so an exception
                        // partway leaves the earlier items saved and sends no bulk request.
                        var savedRows = await context.SaveChangesAsync();
                        if (savedRows != -10)
                        {
                            requestFullFillQuantityArr.Add(new RequestFulfilledQuantity
                            {
                                ErrorMessage = null,
                                OrderLineId = item.OrderLineId,
                                FulfilledQuantity = item.FullFillQuantity
                            });
                        }
                    }
                    requestFullFillQuantityList.RequestFulfilledQuantity = requestFullFillQuantityArr;
                    try
                    {
                        return await _invoiceApiService.UpdateFulfilledQuantityBulk(requestFullFillQuantityList);
                    }
                    catch (NullReferenceException)
                    {
                        return null;
                    }
                }
            }
            return null;

        }


        private double _fs17_2;
        /// <summary>
        /// These scaled properties store their input multiplied by a fixed factor, and reading one
        /// returns the scaled value, not the input. For example, App.Current.Fs17 of 14 is stored
        /// here as 28.
        /// </summary>
        public double Fs17_2
        {
            get { return _fs17_2; }
            set { 
                _ = SetProperty(ref _fs17_2, value * 2);
}
        }
        private double _fs20_2;
        public double Fs20_2
        {
            get { return _fs20_2; }
            set { _ = SetProperty(ref _fs20_2, value * 2); }
        }
        private double _fss17_2;
        public double Fss17_2
        {
            get { return _fss17_2; }
            set { _ = SetProperty(ref _fss17_2, value * 2); }
        }
        private double _fss20_2;
        public double Fss20_2
        {
            get { return _fss20_2; }
            set { _ = SetProperty(ref _fss20_2, value * 2); }
        }
        private double _fs25_2;
        /// <summary>
        /// Uses a factor of 3.5 instead of 2, so an input of 10 is stored as 35.
        /// </summary>
        public double Fs25_2
        {
            get { return _fs25_2; }
            set { _ = SetProperty(ref _fs25_2, value * 3.5); }
        }

        /// <summary>
        /// App.CurrentCheckInItemViewModel and App.CurrentEventViewModel are dereferenced without
        /// checks, so both must be set before the page is created. The attendee query runs in a
        /// further Task.Run with its own context. Its RegNum and Bib are written back onto the
        /// shared check-in item before the profile fields are copied from it.
        /// </summary>
        private async Task Init()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsLoad = true;
                IsAllVisible = false;
            });
            Fs17_2 = App.Current.Fs17;
            Fss17_2 = App.Current.Fss17;
            Fs20_2 = App.Current.Fs20;
            Fss20_2 = App.Current.Fss20;
            Fs25_2 = App.Current.Fs25;
                var storage = DependencyLocator.Resolve<IAttendeesRepository>();
                using (var context = new ApplicationContext())
                {
                    var attendee = await Task.Run(async () =>
                    {
                        return await storage.GetAttendeeListInfoAsync(App.CurrentCheckInItemViewModel.ProductId, App.CurrentCheckInItemViewModel.RegistrationId, context);
                    });
                    // A missing attendee leaves RegNum and Bib null on the shared check-in item,
                    // which hides the ID below.
                    App.CurrentCheckInItemViewModel.RegNum = attendee?.RegistrationNumber;
                    App.CurrentCheckInItemViewModel.Bib = attendee?.BibNumber;
                    CheckInDate = string.IsNullOrEmpty(App.CurrentCheckInItemViewModel.LastCheckIn) ? "Not checked in" : App.CurrentCheckInItemViewModel.LastCheckIn;
                    IsCheckIn = App.CurrentCheckInItemViewModel.IsCheckIn;
                    BigName = App.CurrentCheckInItemViewModel.BigName;
                    RegNum = App.CurrentCheckInItemViewModel.RegNum;
                    Email = App.CurrentCheckInItemViewModel.Email;
                    Team = App.CurrentCheckInItemViewModel.Team;
                    IsTeamVisible = App.CurrentCheckInItemViewModel.TeamIsVisible;
                    Ticket = App.CurrentCheckInItemViewModel.Ticket;
                    // Only null hides the ID; an empty bib string still counts as present and
                    // shows an empty Id.
                    if (App.CurrentCheckInItemViewModel.Bib == null)
                    {
                        IsIdVisible = false;
                    }
                    else
                    {
                        IsIdVisible = true;
                        Id = App.CurrentCheckInItemViewModel.Bib ?? "";
                    }

                    // Without a product there are no items to list; the page is shown as it is.
                    if (App.CurrentEventViewModel.ProductId == null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsLoad = false;
                            IsAllVisible = true;
                        });
                        return;
                    }
                    EventTypeString = await App.CurrentEventViewModel.GetEventTypeString(true) + ":";
                    if (attendee != null)
                    {
                        var items = new List<AttendeeItemViewModel>();
                        foreach (var relatedMap in attendee.RelatedProductMaps)
                        {
                            foreach (var relatedString in relatedMap.RelatedProductMapStrings)
                            {
                                var title = "";
                                // Quantities above one are prefixed to the title. Quantity 3, Name
                                // T-shirt and Value Small give "3 T-shirt (Small)"; a quantity of
                                // 1 or less gives "T-shirt (Small)".
                                if (relatedString.Quantity > 1)
                                {
                                    title = relatedString.Quantity + " " + relatedString.Name + " (" + relatedString.Value + ")";
                                }
                                else
                                {
                                    title = relatedString.Name + " (" + relatedString.Value + ")";
                                }
                                // The entity itself is kept on the item so UpdateItems can write
                                // the edited fulfilled quantity back to the same row.
                                items.Add(new AttendeeItemViewModel()
                                {
                                    Title = title,
                                    OrderLineId = relatedString.OrderLineId.Value,
                                    Quantity = (int)relatedString.Quantity,
                                    FullFillQuantity = (int)relatedString.FulfilledQuantity,
                                    RelatedProductMapStrings=relatedString
                                });
                            }
                        }
                        Items = items;
                    }

                    // Hides the item list when the attendee was not found, since Items then stays
                    // null, or when the attendee had no related product strings.
                    if (Items == null || !Items.Any())
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsItemsVisible = false;
                        });
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsLoad = false;
                        IsAllVisible = true;
                    });
                }
        }
            
      }
    
   }
