using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Tells why the attendee cannot be checked in. Closing does not pop the popup itself: it sends
    /// "Status", and the list item or the scan screen that pushed the popup pops it.
    /// </summary>
    public class CheckInNotAvailableViewModel : BaseViewModel
    {
        private string _description;

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        /// <summary>
        /// Also releases what the refused check-in held: the list's busy flag and the scan gate.
        /// </summary>
        public ICommand CancelCommand => new Command(() =>
        {
            if (App.CurrentCheckInViewModel != null)
            {
                App.CurrentCheckInViewModel.IsLoad = false;
            }

            if (App.CurrentScanChekInViewModel != null)
            {
                App.CurrentScanChekInViewModel.IsLoad = false;
            }

            App.IsInvalidQR = false;
            MessagingCenter.Send(this, "Status", true);
        });
    }
}
