using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Closes the e-mail error popup; the forgot password page stays open.
    /// </summary>
    public class EmailIsEmptyPopupViewModel : BaseViewModel
    {
        public ICommand CancelCommand => new Command(async () =>
        {
            await PopupNavigation.Instance.PopAsync();
        });
    }
}
