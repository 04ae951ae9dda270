using System.Collections.Generic;
using System.Windows.Input;
using EventCheckIn.Constants;
using EventCheckIn.DAL.ViewModels.CheckIns;
using EventCheckIn.Helpers;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Popups
{
    /// <summary>
    /// Confirms the check-out of one list row. Both buttons close the popup and free the app-wide
    /// flag that keeps a second check-out popup from opening.
    /// </summary>
    public class CheckOutPopupViewModel : BaseViewModel
    {
        private readonly CheckInItemViewModel _checkInItemViewModel;
        private bool _isClick;

        public CheckOutPopupViewModel(CheckInItemViewModel vm)
        {
            _checkInItemViewModel = vm;
        }

        public ICommand CancelCommand => new Command(async () =>
        {
            if (_isClick)
                return;

            _isClick = true;
            await ClosePopupAsync();
        });

        /// <summary>
        /// Sends the check-out; without a network it is stored on the device and counted as
        /// unsynced, like a check-in.
        /// </summary>
        public ICommand OkCommand => new Command(async () =>
        {
            if (_isClick)
                return;

            _isClick = true;
            App.CurrentCheckInViewModel.IsLoad = true;

            var result = await CheckInHelper.SendCheckOut(new List<CheckInRequest>
            {
                new CheckInRequest
                {
                    ErrorMessage = null,
                    Uuid = _checkInItemViewModel.Uuid,
                    RegistrantId = _checkInItemViewModel.RegistrantId,
                    DeviceId = string.IsNullOrEmpty(App.DeviceName) ? "" : App.DeviceName,
                    BibNumber = _checkInItemViewModel.Bib,
                    CheckinDate = _checkInItemViewModel.CheckInDate,
                    CheckinEmailRequested = false
                }
            });

            if (result != DataLoadStatus.Error)
            {
                _checkInItemViewModel.IsCheckIn = false;
            }

            App.CurrentCheckInViewModel.IsLoad = false;
            await ClosePopupAsync();
        });

        private async System.Threading.Tasks.Task ClosePopupAsync()
        {
            App.IsDoubleCheckin = false;
            App.IsCheckOutPopupShow = false;
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
