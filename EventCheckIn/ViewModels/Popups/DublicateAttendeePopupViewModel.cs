/*
 * Backs the duplicate attendee popup with one close command that pops the top popup and, unlike
 * the id-taken or unknown-code popups, resets no App flag.
 */
using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Closes the duplicate attendee popup.
    /// </summary>
    public class DublicateAttendeePopupViewModel : BaseViewModel
    {
        public ICommand CancelCommand => new Command(async () =>
        {
            await PopupNavigation.Instance.PopAsync();
        });
    }
}
