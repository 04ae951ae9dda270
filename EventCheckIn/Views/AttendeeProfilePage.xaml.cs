/*
 * Shows an attendee profile with a list of attendee items. Back navigation runs the profile view
 * model's back command while the shared check-in view model is flagged as loading, then asks for a
 * toolbar reload.
 */
using System;
using EventCheckIn.Components;
using EventCheckIn.CustomElements;
using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendeeProfilePage : OverrideBackButtonPage
    {
        public AttendeeProfilePage()
        {
            InitializeComponent();
            BindableLayout.SetItemTemplate(ItemsLayout, CreateAttendeeItemTemplate());
            BackButtonTitle = "Check-In";
            // The custom back button goes through SendBackButtonPressed, so it follows the same
            // path as the hardware back button.
            CustomBackButtonAction = () => SendBackButtonPressed();
            // Every platform except Android is locked to portrait.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
                CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            // IsLoad stays true only while the back command runs.
            App.CurrentCheckInViewModel.IsLoad = true;
            (BindingContext as AttendeeProfileViewModel).BackButtonCommand.Execute(null);
            App.CurrentCheckInViewModel.IsLoad = false;
            MessagingCenter.Send<object, bool>(this, "ReloadToolbar", true);
            // Returning true marks the press as handled, so the platform does not navigate by
            // itself.
            return true;
        }

        private static DataTemplate CreateAttendeeItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var item = new AttendeeItem();
                // The "." path makes each list element itself the item's BindingContext.
                item.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
                return item;
            });
        }
    }
}
