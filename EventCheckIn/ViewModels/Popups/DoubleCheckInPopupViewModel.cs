using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Warns that the attendee is already checked in. CHECK IN AGAIN runs the usual check-in steps
    /// for the attendee; without one given, the current check-in item is used.
    /// </summary>
    public class DoubleCheckInPopupViewModel : BaseViewModel
    {
        private readonly CheckInItemViewModel _checkInItemViewModel;
        private bool _isClick;

        public DoubleCheckInPopupViewModel()
        {
        }

        public DoubleCheckInPopupViewModel(CheckInItemViewModel vm)
        {
            _checkInItemViewModel = vm;
        }

        public ICommand CancelCommand => new Command(async () =>
        {
            if (_isClick)
                return;

            _isClick = true;
            App.IsDoubleCheckin = false;
            ReleaseCheckIn();
            await PopupNavigation.Instance.PopAsync();
        });

        public ICommand OkCommand => new Command(async () =>
        {
            if (_isClick)
                return;

            _isClick = true;
            await PopupNavigation.Instance.PopAsync();

            var checkInItemViewModel = _checkInItemViewModel ?? App.CurrentCheckInItemViewModel;
            checkInItemViewModel.UpdateData();
            await checkInItemViewModel.BeforeCheckIn();
            ReleaseCheckIn();
        });

        /// <summary>
        /// Frees the busy flags the list or the scan screen raised before this popup opened, and
        /// lets the scanner take the next code.
        /// </summary>
        private static void ReleaseCheckIn()
        {
            if (App.CurrentCheckInViewModel != null)
            {
                App.CurrentCheckInViewModel.IsLoad = false;
            }

            if (App.CurrentScanChekInViewModel != null)
            {
                App.CurrentScanChekInViewModel.IsLoad = false;
                App.CurrentScanChekInViewModel.IsScan = false;
            }

            App.IsInvalidQR = false;
        }
    }
}
