using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Cancel closes the popup; OK closes it and logs out, which ends on the sign-in page.
    /// </summary>
    public class LogOutPopupViewModel : BaseViewModel
    {
        public ICommand CancelCommand => new Command(async () => await PopupNavigation.Instance.PopAsync());

        public ICommand OkCommand => new Command(async () =>
        {
            await PopupNavigation.Instance.PopAsync();
            await App.Current.LogoutAsync();
        });
    }
}
