/*
 * Android swipe row for a check-in item: its swipe actions run the bound item view model's
 * check-in or check-out command, and swipe events clear IsEntryTransparent and IsSwipe on the
 * shared App.CurrentCheckInViewModel during a swipe, then set both true when it ends.
 */
using System;
using EventCheckIn.CustomElements;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckInItemForAndroid : ContentView
    {
        public CheckInItemForAndroid()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs only when the garbage collector finalizes this view, removing any
        /// "ChangeSwipeActive" registration held for it.
        /// </summary>
        ~CheckInItemForAndroid()
        {
            MessagingCenter.Unsubscribe<object, bool>(this, "ChangeSwipeActive");
        }

        /// <summary>
        /// BindingContext must be a CheckInItemViewModel; the command runs without a parameter.
        /// </summary>
        private void SwipeItemCheckIn_Invoked(object sender, EventArgs e)
        {
            (BindingContext as ViewModels.Components.CheckInItemViewModel).CommandCheckIn.Execute(null);
        }

        private void SwipeItemCheckOut_Invoked(object sender, EventArgs e)
        {
            (BindingContext as ViewModels.Components.CheckInItemViewModel).CommandCheckOut.Execute(null);
        }

        private void SwipeView_SwipeChanging(object sender, SwipeChangingEventArgs e)
        {
            if (App.CurrentCheckInViewModel != null)
            {
                App.CurrentCheckInViewModel.IsEntryTransparent = false;
                App.CurrentCheckInViewModel.IsSwipe = false;


            }

        }

        private void SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {

        }

        /// <summary>
        /// SwipeChanging fires throughout a drag, so both flags stay false until this handler
        /// restores them.
        /// </summary>
        private void SwipeView_SwipeEnded_1(object sender, SwipeEndedEventArgs e)
        {
            if (App.CurrentCheckInViewModel != null)
            {
                App.CurrentCheckInViewModel.IsEntryTransparent = true;
                App.CurrentCheckInViewModel.IsSwipe = true;
            }

        }
    }

}
