using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Closes the check-in confirmation before its own timer does.
    /// </summary>
    public class CheckInSuccessPopupViewModel : BaseViewModel
    {
        public ICommand CommandClose => new Command(async () =>
        {
            await PopupNavigation.Instance.PopAsync();
        });
    }
}
