/*
 * Builds the page from its compiled XAML and, on every platform except Android, locks the device
 * to portrait orientation through the DeviceOrientation plugin.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewItemPage : ContentPage
    {
        public NewItemPage()
        {
            InitializeComponent();
            // The platform name is lowercased before comparing, so any casing of "android" skips
            // the lock and leaves rotation enabled.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                //Stop the rotation effect, remaining in portrait orientation.
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }
    }
}
