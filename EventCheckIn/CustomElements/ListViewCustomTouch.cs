/*
 * List view whose scroll-enabled flag is one static switch shared by all instances. Setting the
 * flag publishes a "ScrollChanging" message with the new value, sent from the most recently
 * constructed list. Each constructor records itself as that sender and turns on simultaneous
 * pan-gesture recognition for the whole application on iOS.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;

namespace EventCheckIn.CustomElements
{
    public class ListViewCustomTouch : Xamarin.Forms.ListView
    {
        static bool _isScrollEnabled = true;

        private static ListViewCustomTouch _instance;

        public static bool IsScrollEnabled
        {
            get { return _isScrollEnabled; }
            set
            {
                _isScrollEnabled = value;
                // Sent on every set, even when the value is unchanged.
                MessagingCenter.Send(_instance, "ScrollChanging", value);
            }
        }


        public ListViewCustomTouch(ListViewCachingStrategy strategy) : base(strategy)
        {
            _instance = this;

            Application.Current.On<iOS>().SetPanGestureRecognizerShouldRecognizeSimultaneously(true);
        }

        public ListViewCustomTouch()
        {
            _instance = this;

            Application.Current.On<iOS>().SetPanGestureRecognizerShouldRecognizeSimultaneously(true);
        }
    }
}
