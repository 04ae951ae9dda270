/*
 * Drives the side menu: it builds five menu items with commands, tracks which one is highlighted
 * through CurrentItemNumb, and navigates when an item is tapped. Each page command goes through
 * MakePushAsync, which skips the push when that page is already current and otherwise updates the
 * highlight before replacing the root page. The newest instance registers itself as
 * App.CurrentMenuViewModel and moves the app's PropertyChanged subscription to itself. The host
 * events command shares App.IsChangeEventClicked with other views to block repeated taps, and it
 * either shows a popup or switches pages directly, depending on the current item.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using EventCheckIn.ViewModels.Base;

using System.Windows.Input;
using EventCheckIn.Services;
using EventCheckIn.Constants;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using EventCheckIn.Views.Popups;
using EventCheckIn.ViewModels.Components;

namespace EventCheckIn.ViewModels
{
    public class MenuViewModel : BaseViewModel
    {
        private List<MenuItemViewModel> _listItems;

        public List<MenuItemViewModel> ListItems
        {
            get { return _listItems; }
            set
            {
                SetProperty(ref _listItems, value);
            }
        }

        public App App => App.Current;

        /// <summary>
        /// Clears every highlight through the -4 case of CurrentItemNumb.
        /// </summary>
        public void DeletedAllSelects()
        {
            CurrentItemNumb = -4;
        }

        private EventViewModel _currentEvent;
        private int _currentItemNumber;

        /// <summary>
        /// Index of the highlighted item in ListItems, or a negative marker, and non-negative
        /// values must be valid list indexes. Assigning 3 while 1 is current selects item 3,
        /// deselects item 1 and stores 3. Assigning after a negative value such as -10 selects the
        /// new item without deselecting anything. Negative values other than -2, -3 and -4 are
        /// stored without touching any flag.
        /// </summary>
        public int CurrentItemNumb
        {
            get
            {
                return _currentItemNumber;
            }
            set
            {
                switch (value)
                {
                    // -2 and -3 select item 1 or 3 and store that index, leaving the other items'
                    // flags as they are.
                    case -2:
                        _listItems[1].IsSelected = true;
                        _currentItemNumber = 1;
                        return;
                    case -3:
                        _listItems[3].IsSelected = true;
                        _currentItemNumber = 3;
                        return;
                    // -4 clears every item's flag and stores -4, so the next non-negative value
                    // has nothing to deselect.
                    case -4:
                        _currentItemNumber = -4;
                        foreach (var item in ListItems)
                        {
                            if (item.IsSelected)
                            {
                                item.IsSelected = false;
                            }
                        }
                        return;
                    default:
                        if (value >= 0)
                        {
                            _listItems[value].IsSelected = true;
                            if (_currentItemNumber >= 0)
                            {
                                _listItems[_currentItemNumber].IsSelected = false;
                            }
                        }
                        _currentItemNumber = value;
                        return;

                }
            }
        }
        /// <summary>
        /// Guards only the write of App.IsChangeEventClicked in the host events command.
        /// </summary>
        object _lockObject = new object();

        public MenuViewModel()
        {
            // The superseded instance stops listening, so the app no longer holds it.
            if (App.CurrentMenuViewModel != null)
                App.Current.PropertyChanged -= App.CurrentMenuViewModel.Current_PropertyChanged;
            App.CurrentMenuViewModel = this;
            App.Current.PropertyChanged += Current_PropertyChanged;
            if (App.CurrentEventViewModel != null)
            {
                Title = App.CurrentEventViewModel.Name;
            }

            // The order must match PageConstants.MenuPages, because the context properties below
            // index this list by those enum values. Each item keeps the Command instance created
            // here, since every command getter returns a new Command.
            _listItems = new List<MenuItemViewModel> {
               new MenuItemViewModel{ Title="Check-In".ToUpper(), Image="\uF00C", Command= GoToCheckInCommand, FontFamily = getPathFontAwesome(FontType.Solid) },
               new MenuItemViewModel{ Title="Event Set-up".ToUpper(), Image="\uF080" , Command= GoToEventSetUpCommand, FontFamily = getPathFontAwesome(FontType.Regular) },
               new MenuItemViewModel{ Title="Stats".ToUpper(), Image="\uF044", Command= GoToStatsCommand , FontFamily = getPathFontAwesome(FontType.Regular) },
               new MenuItemViewModel{ Title="Tutorial".ToUpper(), Image="\uF0EB", Command= GoToTutorialCommand, FontFamily = getPathFontAwesome(FontType.Regular) },
               new MenuItemViewModel{ Title="My Settings".ToUpper(), Image="\uF013" , Command= GoToMySettingsCommand ,  FontFamily = getPathFontAwesome(FontType.Solid) }
            };

            CheckInContext = _listItems[(int)PageConstants.MenuPages.CheckInPage];
            EventSetUpContext = _listItems[(int)PageConstants.MenuPages.EventSetupPage];
            StatsContext = _listItems[(int)PageConstants.MenuPages.StatsPage];
            TutorialContext = _listItems[(int)PageConstants.MenuPages.TutorialPage];
            MySettingsContext = _listItems[(int)PageConstants.MenuPages.MySettingsPage];
            // Not part of ListItems, so CurrentItemNumb never selects or clears it; it only
            // carries the host events command.
            HostEventsContext = new MenuItemViewModel()
            {
                Command = GoToHostEventsCommand
            };          
        }

        void Current_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        public MenuItemViewModel CheckInContext { get; private set; }
        public MenuItemViewModel StatsContext { get; private set; }
        public MenuItemViewModel EventSetUpContext { get; private set; }
        public MenuItemViewModel TutorialContext { get; private set; }
        public MenuItemViewModel MySettingsContext { get; private set; }
        public MenuItemViewModel HostEventsContext { get; private set; }


        /// <summary>
        /// Each page command clears App.IsAfterEvent before navigating.
        /// </summary>
        public ICommand GoToCheckInCommand
        {
            get { return new Command(async () => { App.IsAfterEvent = false; await MakePushAsync(PageConstants.Pages.CheckIn, (int)PageConstants.MenuPages.CheckInPage); }); }
        }
        public ICommand GoToEventSetUpCommand
        {
            get
            {
                return new Command(async () =>
                {
                    App.IsAfterEvent = false; await MakePushAsync(PageConstants.Pages.EventSetup, (int)PageConstants.MenuPages.EventSetupPage);
                });
            }
        }
        public ICommand GoToStatsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    App.IsAfterEvent = false; await MakePushAsync(PageConstants.Pages.StatsEvent, (int)PageConstants.MenuPages.StatsPage);
                });
            }
        }
        public ICommand GoToTutorialCommand
        {
            get
            {
                return new Command(async () =>
                {
                    App.IsAfterEvent = false; await MakePushAsync(PageConstants.Pages.Tutorial, (int)PageConstants.MenuPages.TutorialPage);
                });

            }
        }
        /// <summary>
        /// My Settings uses a normal push and leaves CurrentItemNumb unchanged, so the highlight
        /// stays on the previous item.
        /// </summary>
        public ICommand GoToMySettingsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    App.IsAfterEvent = false; await MakePushAsyncNormal(PageConstants.Pages.MySettings);
                });
            }
        }

        public ICommand GoToHostEventsCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Guards against repeated taps while a change of event is already under way;
                    // the host events page clears the flag once it shows, and the check-in popup
                    // clears it when it closes.
                    if (App.IsChangeEventClicked)
                    {
                        return;
                    }
                    lock (_lockObject)
                    {
                        App.IsChangeEventClicked = true;
                    }
                    // On the check-in page the change of event goes through BackClickPopup instead
                    // of switching pages directly.
                    if (CurrentItemNumb == (int)PageConstants.MenuPages.CheckInPage)
                    {
                        PopupNavigation.Instance.PushAsync(new BackClickPopup(), true);
                    }
                    else
                    {
                        // Replaces the app's page with the host events page, outside the
                        // master-detail layout.
                        App.NavigationService.SetPageWithoutMasterDetail(PageConstants.Pages.HostEvents);
                    }

                });
            }

        }

        /// <summary>
        /// Returns early when numb is already current, which also keeps the setter from selecting
        /// and then deselecting the same item. Otherwise it highlights numb first and then pushes
        /// the page in root mode.
        /// </summary>
        private async Task MakePushAsync(PageConstants.Pages page, int numb)
        {
            if (CurrentItemNumb == numb)
                return;
            CurrentItemNumb = numb;
            await NavigationService.PushAsync(new NavigationPushInfo() { From = PageConstants.Pages.None, To = page, Mode = NavigationMode.RootPage });
        }
        /// <summary>
        /// Pushes onto the stack without touching the highlight index.
        /// </summary>
        private async Task MakePushAsyncNormal(PageConstants.Pages page)
        {
            await NavigationService.PushAsync(new NavigationPushInfo() { From = PageConstants.Pages.None, To = page, Mode = NavigationMode.Normal });
        }

        /// <summary>
        /// Reads an OnPlatform&lt;string&gt; resource whose key is a fixed prefix plus the FontType
        /// name, so Solid gives the prefix followed by "Solid". It returns the first platform
        /// entry's value when that entry's first platform name matches Device.RuntimePlatform, and
        /// the second entry's value otherwise, so the resource needs at least two entries.
        /// </summary>
        private string getPathFontAwesome(FontType fontType)
        {
            var source = (OnPlatform<string>)Application.Current.Resources["FontAwesome" + fontType.ToString()];
            if (Device.RuntimePlatform == source.Platforms[0].Platform[0])
            {
                return source.Platforms[0].Value.ToString();
            }
            return source.Platforms[1].Value.ToString();

        }
    }
}
