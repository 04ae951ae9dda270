/*
 * Shows a confirmation popup for checking out one attendee, binds it to a view model built from
 * that attendee's item and, except on Android, locks the device to portrait.
 */
using System;

using EventCheckIn.ViewModels.Components;
using EventCheckIn.ViewModels.Popups;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckOutPopup : PopupPage
    {
        public CheckOutPopup(CheckInItemViewModel vm)
        {
            InitializeComponent();

            // Xamarin.Forms takes these components as 0–1 doubles, so the alpha of 0.6 leaves the
            // backdrop partly see-through.
            BackgroundColor = Color.FromRgba(1, 0.58, 0.16, 0.6);

            Description.Text = AppResources.CheckOutPopup_AreYouSureYouWantToCheckOutThisAttendee;

            BindingContext = new CheckOutPopupViewModel(vm);

            // The platform name is lowercased, so the Android check ignores case.
            if (!(Device.RuntimePlatform.ToLower().Equals("android")))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }
    }
}
