/*
 * Creates the menu page, binds it to a new view model that is also exposed statically, sets the
 * iOS menu icon and locks non-Android devices to portrait.
 */
using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        /// <summary>
        /// Static, so each new MenuPage replaces the instance other code reads here.
        /// </summary>
        public static MenuViewModel ViewModel { get; set; }

        public MenuPage()
        {
            ViewModel = new MenuViewModel();
            BindingContext = ViewModel;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Inside this iOS branch OnPlatform picks its first format, giving "3bar.png".
                Icon = string.Format(Device.OnPlatform("{0}", "{0}", "Assets/{0}"),
                    "3bar.png");
            }

            InitializeComponent();

            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }

    }
}
