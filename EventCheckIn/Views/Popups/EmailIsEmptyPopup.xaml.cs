/*
 * Popup page that shows the caller's description text and, on every platform except Android, locks
 * the device to portrait when it is built.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using EventCheckIn.ViewModels.Popups;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailIsEmptyPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public EmailIsEmptyPopup(string description)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the named Description element.
            Description.Text = description;

            // Lower-casing makes the platform-name check case-insensitive.
            if(!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }
    }
}
