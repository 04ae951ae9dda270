/*
 * Swipeable list cell that runs its bound CheckInItemViewModel's check-in and check-out commands
 * from swipe items, resizes its parent ViewCell when that view model sends a true
 * "ForceUpdateCellSize" message, and clears two flags on App.CurrentCheckInViewModel while a swipe
 * changes, restoring them when it ends.
 */
using EventCheckIn.ViewModels.Components;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Runtime.CompilerServices;

namespace EventCheckIn.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckInItemForiOS : ContentView
    {

        public CheckInItemForiOS()
        {
            InitializeComponent();

            // Every instance receives messages from all view models, so only the sender matching
            // this cell's BindingContext triggers a resize; the cast assumes the view sits
            // directly inside a ViewCell.
            MessagingCenter.Subscribe<CheckInItemViewModel, bool>(this, "ForceUpdateCellSize", (sender, arg) => {

                if (arg && sender == (CheckInItemViewModel)BindingContext)
                {
                    ((ViewCell)Parent).ForceUpdateSize();
                }

            }, null);
        }

        ~CheckInItemForiOS() {
            MessagingCenter.Unsubscribe<CheckInItemViewModel, bool>(this, "ForceUpdateCellSize");        
        }

        void SwipeItemCheckIn_Invoked(System.Object sender, System.EventArgs e)
        {
            ((CheckInItemViewModel)BindingContext).CommandCheckIn.Execute(null);
        }

        void SwipeItemCheckOut_Invoked(System.Object sender, System.EventArgs e)
        {
            ((CheckInItemViewModel)BindingContext).CommandCheckOut.Execute(null);
        }
        /// <summary>
        /// Sets both flags false during swiping; SwipeView_SwipeEnded_1 sets them back to true, and
        /// both skip when no current view model exists.
        /// </summary>
        void SwipeView_SwipeChanging(System.Object sender, Xamarin.Forms.SwipeChangingEventArgs e)
        {
            if(App.CurrentCheckInViewModel != null)
            {
                App.CurrentCheckInViewModel.IsEntryTransparent = false;
                App.CurrentCheckInViewModel.IsSwipe = false;
            }

        }
        void SwipeView_SwipeStarted(System.Object sender, Xamarin.Forms.SwipeStartedEventArgs e)
        {
           
        }
        void SwipeView_SwipeEnded_1(System.Object sender, Xamarin.Forms.SwipeEndedEventArgs e)
        {
            if (App.CurrentCheckInViewModel != null)
            {
                App.CurrentCheckInViewModel.IsEntryTransparent = true;
                App.CurrentCheckInViewModel.IsSwipe = true;
            }
        }
    }
}
