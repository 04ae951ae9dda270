/*
 * Shows a popup with the given description text and, on platforms other than Android, locks the
 * orientation to portrait once it is built. Taps outside the popup run the bound view model's
 * cancel command.
 */
using EventCheckIn.ViewModels.Popups;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckInNotAvailable : PopupPage
    {
        #region Constructor

        public CheckInNotAvailable(string description)
        {
            InitializeComponent();

            Description.Text = description;

            // The platform name is lower-cased first, so the match does not depend on its casing.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }

        #endregion

        #region Overrides

        protected override bool OnBackgroundClicked()
        {
            // BindingContext must already hold a CheckInNotAvailableViewModel. Otherwise the cast
            // yields null and the next line throws.
            var pageContext = BindingContext as CheckInNotAvailableViewModel;
            pageContext.CancelCommand.Execute(null);
            return true;
        }

        #endregion
    }
}
