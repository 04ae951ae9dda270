/*
 * Popup that asks whether to leave the page, with its text taken from the localized resources.
 * When its closing animation ends, it resets static flags held by App and CheckInViewModel.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.DeviceOrientation;
using System.Threading.Tasks;

namespace EventCheckIn.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BackClickPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public BackClickPopup()
        {
            InitializeComponent();
            // Description is created from the XAML, so it can only be set after
            // InitializeComponent has run.
            Description.Text = AppResources.BackClickPopup_AreYouSureYouWantToLeaveThisPage;
            // Portrait is locked on every platform except Android; ToLower makes the platform
            // check case-insensitive.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }

        protected override void OnDisappearingAnimationEnd()
        {
            base.OnDisappearingAnimationEnd();            
            // Both static flags are set to false once the popup has finished closing.
            App.IsChangeEventClicked = false;
            EventCheckIn.ViewModels.CheckInViewModel.IsBackButtonClick = false;
        }

        protected override Task OnDisappearingAnimationEndAsync()
        {
            base.OnDisappearingAnimationEnd();
            // This path clears only App.IsChangeEventClicked and leaves
            // CheckInViewModel.IsBackButtonClick unchanged.
            App.IsChangeEventClicked = false;
            return base.OnDisappearingAnimationEndAsync();
        }
    }
}
