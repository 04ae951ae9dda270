using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Closes the attendee-id-taken popup; the id page stays open for another number.
    /// </summary>
    public class AreadyExistsViewModel : BaseViewModel
    {
        public ICommand CommandClose => new Command(async () =>
        {
            await PopupNavigation.Instance.PopAsync();
        });
    }
}
