/*
 * Shows a tinted popup that tells the user they have no network connection and, except on Android,
 * locks the screen to portrait.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Rg.Plugins.Popup.Pages;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoWifiConnectionPopup : PopupPage
    {
        public NoWifiConnectionPopup()
        {
            // Must run first, because it creates the XAML elements such as Description that the
            // next lines use.
            InitializeComponent();

            // An alpha of .75 lets the page behind show through.
            BackgroundColor = Color.FromRgba(.62, .09, .26, .75);

            Description.Text = AppResources.NoWifiConnectionPopup_YouAreNotConnectedToTheNetwork;

            // The platform name is lowercased before comparing, so any casing of "android" skips
            // the lock.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }
    }
}
