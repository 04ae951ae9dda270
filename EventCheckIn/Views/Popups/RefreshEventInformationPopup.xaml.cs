/*
 * Code-behind for an Rg.Plugins.Popup page that builds its compiled XAML layout and, except on
 * Android, locks device orientation to portrait.
 */
using System;
using EventCheckIn.ViewModels.Popups;
using Plugin.DeviceOrientation;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefreshEventInformationPopup : PopupPage
    {
        public RefreshEventInformationPopup()
        {
            InitializeComponent();
            // Lowercasing the platform name makes the check case-insensitive, so no orientation
            // lock is applied on Android.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }
    }
}
