using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Cancel closes the popup and keeps the waiver open; OK closes it and leaves the whole
    /// check-in flow: the waiver page and the detail and attendee id pages opened before it.
    /// </summary>
    public class CancelWaiverPopupViewModel : BaseViewModel
    {
        public ICommand CancelCommand => new Command(async () => await PopupNavigation.Instance.PopAsync());

        public ICommand OkCommand => new Command(async () =>
        {
            await PopupNavigation.Instance.PopAsync();

            // The waiver page is always on top; the detail and attendee id pages sit below it when
            // their settings are on.
            var modalsToClose = 1 + (App.IsRegDetail ? 1 : 0) + (App.IsAttendyNum ? 1 : 0);
            for (var i = 0; i < modalsToClose; i++)
            {
                await NavigationService.PopModalAsync(false);
            }

            App.IsDoubleCheckin = false;
        });
    }
}
