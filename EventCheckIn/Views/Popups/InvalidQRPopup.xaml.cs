/*
 * Builds the popup shown when a scanned QR code is rejected: a translucent tinted backdrop, a
 * localized message, and a portrait lock on every platform except Android.
 */
using EventCheckIn.ViewModels.Popups;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvalidQRPopup : PopupPage
    {
        public InvalidQRPopup()
        {
            // Must run first, because it creates the XAML-named Description label that is set
            // below.
            InitializeComponent();

            //Colors
            this.BackgroundColor = Color.FromRgba(0.62, 0.09, 0.26, 0.75);
            Description.Text = AppResources.InvalidQRPopup_ThisCodeIsNotValidForThisEvent;


            //Disable Orientation
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }

    }
}
