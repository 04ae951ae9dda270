/*
 * Popup page that shows a localized "attendee ID is taken" message over a translucent red
 * background, and locks the screen to portrait on every platform except Android.
 */
using System;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AreadyExistsPopup : PopupPage
    {
        public AreadyExistsPopup()
        {
            InitializeComponent();

            Description.Text = AppResources.AreadyExistsPopup_SorryThisAttendeeIdIsTaken;
            // Components run from 0 to 1, so this is strong red at 60% opacity and the page
            // underneath stays partly visible.
            BackgroundColor = Color.FromRgba(1, 0.1, 0.1, 0.6);
            //lock orientation on Portrait
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }
    }
}
