/*
 * Popup page showing a localized please-wait message for the event download; on non-Android
 * platforms it locks orientation to portrait.
 */
using EventCheckIn.ViewModels.Popups;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadingEventInformationPopup : PopupPage
    {
        public DownloadingEventInformationPopup()
        {
            // Builds the XAML elements, so Description exists before its text is set below.
            InitializeComponent();

            Description.Text = AppResources.DownloadingEventInformationPopup_PleaseHoldWhileWeDownloadAllOfYourEventInformation;

            // Lowercasing the platform name means only Android skips the portrait lock.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }
    }
}
