using System.Windows.Input;
using EventCheckIn.Constants;
using EventCheckIn.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Asks before leaving check-in for the host events page. Cancel only closes the popup; OK
    /// closes it and shows the host events page. The popup resets the change-event flags itself
    /// once it has closed.
    /// </summary>
    public class BackClickPopupViewModel : BaseViewModel
    {
        public ICommand CancelCommand => new Command(async () => await PopupNavigation.Instance.PopAsync());

        public ICommand OkCommand => new Command(async () =>
        {
            await PopupNavigation.Instance.PopAsync();
            App.NavigationService.SetPageWithoutMasterDetail(PageConstants.Pages.HostEvents);
        });
    }
}
