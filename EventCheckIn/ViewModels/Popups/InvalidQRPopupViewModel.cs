using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Closes the unknown-code popup and lets the scanner take the next code.
    /// </summary>
    public class InvalidQRPopupViewModel : BaseViewModel
    {
        public ICommand CancelCommand => new Command(async () =>
        {
            App.IsInvalidQR = false;
            await PopupNavigation.Instance.PopAsync();
        });
    }
}
