/*
 * Drives a six-page tutorial whose page index moves between 0 and 5 through swipe commands, with a
 * restart command and two commands that leave the tutorial. Every change of the index is followed
 * by FillFontFamily, which rebuilds the bound image, title, description and five font-family
 * values from that index. The font families mark the current step: the one matching the page gets
 * the solid icon font and the rest the regular one. The last page also raises IsLastPageVisible,
 * and only PlayAgain or a swipe back to page 4 lowers it again.
 */
using System.Windows.Input;
using EventCheckIn.Constants;
using EventCheckIn.Views;
using Xamarin.Forms;
using EventCheckIn.ViewModels.Base;
using Microsoft.AppCenter.Analytics;

namespace EventCheckIn.ViewModels
{
    public class TutorialViewModel : BaseViewModel
    {
        /// <summary>
        /// The six titles, descriptions and image file names line up by position: the Nth of each
        /// belongs to page index N-1, which is how FillFontFamily picks them.
        /// </summary>
        const string
        FirstTitleConst = "Quick and Easy Check-In",
        SecondTitleConst = "Begin Check-In",
        ThirdTitleConst = "Attendee Details",
        FourthTitleConst = "Attendee ID",
        FifthTitleConst = "Waiver Signature",
        SixthTitleConst = "All Done!",

        FirstDesc = "Check in event attendees quickly and easily. Keep things moving and get rid of those pesky lines! Remember that each event is different, so all steps may not apply to your event.",
        SecondDesc = "Search for an attendee by scanning the QR code or by name, email address, team or group name, registration number, or attendee ID. Once found, swipe right to continue the check-in process.",
        ThirdDesc = "See all the information for a specific attendee, including answers to questions, additional purchases, and more. Click \"Next\" to continue.",
        FourthDesc = "To assign an attendee ID number, simply type it in or scan a QR or bar code.",
        FifthDesc = "Give the device to your attendee so they can read the waiver, sign with their finger, and click \"Done Signing\".",
        SixthDesc = "That's it! If you need to revisit an attendee's information, click the \"i\" button next to their name. Swipe left to check an attendee out.",

        //image consts
        FirstImageName = "First_tutorial.png",
        SecondImageName = "Second_Tutorial.png",
        ThirdImageName = "Third_Tutorial.png",
        FourthImageName = "Fourth_Tutorial.png",
        FifthImageName = "Fifth_Tutorial.png",
        SixthImageName = "Sixth_Tutorial.png";

        /// <summary>
        /// These starting values match page 0, which the constructor then sets again through
        /// FillFontFamily.
        /// </summary>
        private string _planeTitle = FirstTitleConst;
        private string _planeDesc = FirstDesc;

        private ImageSource _image;
        /// <summary>
        /// The page index always stays between numOfFirstTutPage (0) and numOfLastTutPage (5) when
        /// changed through the swipe methods, since each swipe checks its bound before stepping.
        /// </summary>
        private int _currentNumPage = 0;
        private bool _isLastPageVisible = false;
        private readonly int numOfLastTutPage = 5;
        private readonly int numOfFirstTutPage = 0;

        /// <summary>
        /// There are five font-family slots for six pages: pages 0 to 4 each make their own slot
        /// solid, and page 5 leaves the slots as page 4 set them.
        /// </summary>
        OnPlatform<string> _firstFontFamily;
        OnPlatform<string> _secondFontFamily;
        OnPlatform<string> _thirdFontFamily;
        OnPlatform<string> _fourthFontFamily;
        OnPlatform<string> _fifthFontFamily;
        public TutorialViewModel()
        {
            Title = "Tutorial";
            // Writes a value into the shared menu view model before the first page's content is
            // built.
            MenuPage.ViewModel.CurrentItemNumb = -3;
            // Fills the bindings for page 0 so the view shows the first page's image, text and
            // step marks from the start.
            FillFontFamily();
        }

        /// <summary>
        /// Each read of these expression-bodied properties builds a new Command around the same
        /// method, so a binding that reads one again gets a different command object.
        /// </summary>
        public ICommand SwipeRightCommand => new Command(SwipeRight);
        public ICommand SwipeLeftCommand => new Command(SwipeLeft);
        public ICommand PlayAgainCommand => new Command(PlayAgain);
        public ICommand StartCheckinCommand => new Command(() =>
        {
            // Replaces the main master-detail page with the menu and the check-in page, leaving
            // the tutorial.
            NavigationService.SetMainMasterDetailPage(PageConstants.Pages.Menu, PageConstants.Pages.CheckIn);
        });
        public ICommand BackButtonCommand => new Command(BackButtonPopups);

        /// <summary>
        /// Picks the back destination from App.IsAfterEvent: when it is true the menu's host-events
        /// command runs, otherwise the menu's check-in command does.
        /// </summary>
        public void BackButtonPopups()
        {
            if (App.IsAfterEvent)
                MenuPage.ViewModel.GoToHostEventsCommand.Execute(null);
            else
                MenuPage.ViewModel.GoToCheckInCommand.Execute(null);
        }

        #region Properties

        public ImageSource Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        public string PlaneTitle
        {
            get => _planeTitle;
            set => SetProperty(ref _planeTitle, value);
        }
        public string PlaneDesc
        {
            get => _planeDesc;
            set => SetProperty(ref _planeDesc, value);
        }

        public OnPlatform<string> FirstFontFamily
        {
            get => _firstFontFamily;
            set => SetProperty(ref _firstFontFamily, value);
        }

        public OnPlatform<string> SecondFontFamily
        {
            get => _secondFontFamily;
            set => SetProperty(ref _secondFontFamily, value);
        }

        public OnPlatform<string> ThirdFontFamily
        {
            get => _thirdFontFamily;
            set => SetProperty(ref _thirdFontFamily, value);
        }

        public OnPlatform<string> FourthFontFamily
        {
            get => _fourthFontFamily;
            set => SetProperty(ref _fourthFontFamily, value);
        }

        public OnPlatform<string> FifthFontFamily
        {
            get => _fifthFontFamily;
            set => SetProperty(ref _fifthFontFamily, value);
        }

        /// <summary>
        /// Setting this property directly does not call FillFontFamily, so the image, text and step
        /// marks only follow it when SwipeLeft, SwipeRight or PlayAgain make the change.
        /// </summary>
        public int CurrentNumPage
        {
            get => _currentNumPage;
            set => SetProperty(ref _currentNumPage, value);
        }
        /// <summary>
        /// True only while page 5 is built; page 4 and PlayAgain set it back to false.
        /// </summary>
        public bool IsLastPageVisible
        {
            get => _isLastPageVisible;
            set => SetProperty(ref _isLastPageVisible, value);
        }

        #endregion Properties

        /// <summary>
        /// A left swipe moves forward: for example, from page 2 the index becomes 3, and the refill
        /// gives Fourth_Tutorial.png, the Attendee ID text and a solid fourth slot. On page 5 the
        /// swipe does nothing.
        /// </summary>
        public void SwipeLeft()
        {
            if (CurrentNumPage == numOfLastTutPage)
                return;

            CurrentNumPage++;
            FillFontFamily();
        }
        /// <summary>
        /// A right swipe moves back one page and does nothing on page 0; going from page 5 to 4
        /// also hides the last-page content through case 4.
        /// </summary>
        public void SwipeRight()
        {
            if (CurrentNumPage == numOfFirstTutPage)
                return;

            CurrentNumPage--;
            FillFontFamily();
        }

        /// <summary>
        /// Restarts at page 0 and clears the last-page flag before refilling, so all bindings
        /// return to the first page even if the index was already 0.
        /// </summary>
        private void PlayAgain()
        {
            CurrentNumPage = 0;
            IsLastPageVisible = false;
            FillFontFamily();
        }

        /// <summary>
        /// Despite its name this sets every page-dependent binding, not only the fonts; an index
        /// outside 0 to 5 matches no case and leaves all of them unchanged.
        /// </summary>
        private void FillFontFamily()
        {
            // Each case blanks PlaneTitle and PlaneDesc before assigning the page's text, so the
            // bound values pass through an empty string and then change to the new text even when
            // it equals the old.
            switch (CurrentNumPage)
            {
                case 0:
                    {
                        //Image
                        Image = ImageSource.FromFile(FirstImageName);
                        //Title
                        //Description
                        PlaneTitle = "";
                        PlaneDesc = "";

                        // On page 0 only the first slot is solid; each following case moves the
                        // solid font one slot on, so exactly one of the five is solid on pages 0
                        // to 4.
                        FirstFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeSolid"];
                        SecondFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        ThirdFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        FourthFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        FifthFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];

                        PlaneTitle = FirstTitleConst;
                        PlaneDesc = FirstDesc;
                        break;
                    }
                case 1:
                    {
                        //Image
                        Image = ImageSource.FromFile(SecondImageName);
                        //Title
                        //Description
                        PlaneTitle = "";
                        PlaneDesc = "";

                        FirstFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        SecondFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeSolid"];
                        ThirdFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        FourthFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        FifthFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        PlaneTitle = SecondTitleConst;
                        PlaneDesc = SecondDesc;
                        break;
                    }
                case 2:
                    {
                        //Image
                        Image = ImageSource.FromFile(ThirdImageName);
                        //Title
                        //Description
                        PlaneTitle = "";
                        PlaneDesc = "";

                        FirstFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        SecondFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        ThirdFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeSolid"];
                        FourthFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        FifthFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        PlaneTitle = ThirdTitleConst;
                        PlaneDesc = ThirdDesc;
                        break;
                    }
                case 3:
                    {
                        //Image
                        Image = ImageSource.FromFile(FourthImageName);
                        //Title
                        //Description
                        PlaneTitle = "";
                        PlaneDesc = "";

                        FirstFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        SecondFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        ThirdFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        FourthFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeSolid"];
                        FifthFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        PlaneTitle = FourthTitleConst;
                        PlaneDesc = FourthDesc;
                        break;
                    }
                case 4:
                    {
                        //Image
                        Image = ImageSource.FromFile(FifthImageName);
                        //Title
                        //Description
                        PlaneTitle = "";
                        PlaneDesc = "";

                        FirstFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        SecondFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        ThirdFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        FourthFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeRegular"];
                        FifthFontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeSolid"];

                        // Case 4 lowers the last-page flag because a right swipe from page 5
                        // arrives here, and the flag was raised there.
                        IsLastPageVisible = false;
                        PlaneTitle = FifthTitleConst;
                        PlaneDesc = FifthDesc;
                        break;
                    }
                case 5:
                    {
                        //Image
                        Image = ImageSource.FromFile(SixthImageName);
                        //Title
                        //Description
                        PlaneTitle = "";
                        PlaneDesc = "";

                        // Case 5 sets no font families, so the fifth slot stays solid as case 4
                        // left it, which holds because page 5 is only reached by a left swipe from
                        // page 4.
                        IsLastPageVisible = true;
                        PlaneTitle = SixthTitleConst;
                        PlaneDesc = SixthDesc;
                        break;
                    }
            }
        }
    }
}
