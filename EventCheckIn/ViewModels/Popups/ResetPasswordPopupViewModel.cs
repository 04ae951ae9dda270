using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Closes the popup that confirms a reset e-mail was sent.
    /// </summary>
    public class ResetPasswordPopupViewModel : BaseViewModel
    {
        public ICommand CancelCommand => new Command(async () =>
        {
            await PopupNavigation.Instance.PopAsync();
        });
    }
}
