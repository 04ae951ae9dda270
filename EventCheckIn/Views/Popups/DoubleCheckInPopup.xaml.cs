/*
 * Shows a warning that an attendee is already checked in, with the binding context built from the
 * given item view model; tapping outside the popup runs the popup view model's cancel command.
 */
using EventCheckIn.CustomElements;
using Rg.Plugins.Popup.Pages;
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoubleCheckInPopup : PopupPage
    {
        /// <summary>
        /// Chains to the parameterless constructor, so the XAML is loaded before the binding
        /// context is assigned.
        /// </summary>
        public DoubleCheckInPopup(ViewModels.Components.CheckInItemViewModel vm)
            : this()
        {
            BindingContext = new ViewModels.Popups.DoubleCheckInPopupViewModel(vm);
        }

        public DoubleCheckInPopup()
        {
            InitializeComponent();

            // Tints the backdrop orange at 60% opacity.
            BackgroundColor = Color.FromRgba(1, 0.58, 0.16, 0.6);
            Description.Text = AppResources.DoubleCheckInPopup_ThisAttendeeHasAlreadyBeenCheckedIn;

            // The platform name is lowercased, so portrait is locked on every platform except
            // Android, whatever its casing.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(
                    Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }

        /// <summary>
        /// Treats a tap outside the popup as a cancel.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            (BindingContext as ViewModels.Popups.DoubleCheckInPopupViewModel).CancelCommand.Execute(null);
            return true;
        }
    }
}
