/*
 * Logout confirmation popup that loads its XAML layout, fills the description label with a
 * localized prompt, and locks non-Android devices to portrait.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPopup : PopupPage
    {
        public LogoutPopup()
        {
            // Must run first, because it creates the named Description element used below.
            InitializeComponent();

            Description.Text = AppResources.LogoutPopup_AreYouSureYouWantToLogOut;

            // Lowercasing makes the Android check case-insensitive.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
            	CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }


    	    
        }
    }
}
