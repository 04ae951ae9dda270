using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.ViewModels.Attendees.Registrant;
using EventCheckIn.DAL.ViewModels.CheckIns;
using EventCheckIn.Helpers;
using EventCheckIn.Models;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components;
using EventCheckIn.Views.Popups;
using Plugin.Vibrate;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels
{
    /// <summary>
    /// View model for the waiver step of a check-in. The attendee signs each waiver of the event
    /// that applies to their ticket, one at a time; after the last signature the check-in is sent
    /// with the signed waivers, together with the bib number and add-on quantities the earlier
    /// steps staged in App.
    /// </summary>
    public class WaiverViewModel : BaseViewModel
    {
        #region Fields

        private readonly IInvoiceApiService _invoiceApiService;
        private readonly List<SignedWaiversDto> _signedWaivers = new List<SignedWaiversDto>();
        private List<Waiver> _waivers = new List<Waiver>();
        private IEnumerable<WaiverItemViewModel> _currentWaiverItemViewModel;
        private int _currentSignature;
        private int _countOfSignatures;
        private string _signatureImageBase64;

        #endregion

        #region Properties

        public ScrollView ScrollView { get; set; }

        public int CurrentSignature
        {
            get => _currentSignature;
            set => SetProperty(ref _currentSignature, value);
        }

        public int CountOfSignatures
        {
            get => _countOfSignatures;
            set => SetProperty(ref _countOfSignatures, value);
        }

        /// <summary>
        /// Holds only the waiver being signed, as the page's item source.
        /// </summary>
        public IEnumerable<WaiverItemViewModel> CurrentWaiverItemViewModel
        {
            get => _currentWaiverItemViewModel;
            set => SetProperty(ref _currentWaiverItemViewModel, value);
        }

        /// <summary>
        /// Back returns to the previous check-in step; the staged values stay for its next try.
        /// </summary>
        public ICommand BackButtonCommand => new Command(async () => await NavigationService.PopModalAsync(false));

        #endregion

        #region Constructor

        public WaiverViewModel()
        {
            Title = "Waiver";
            _invoiceApiService = DependencyLocator.Resolve<IInvoiceApiService>();

            // Started on the main thread, so the page's items are only changed there.
            Device.BeginInvokeOnMainThread(async () => await InitAsync());
        }

        #endregion

        #region Private methods

        private async Task InitAsync()
        {
            IsLoad = true;
            var variantId = App.CurrentCheckInItemViewModel.ProductVariantId?.ToString();
            _waivers = (await LoadWaiversAsync(App.CurrentEventViewModel.ProductId.Value))
                .Where(w => w.AllVariants || (w.ProductVariantIds ?? "").Split(',').Contains(variantId))
                .ToList();
            CountOfSignatures = _waivers.Count;
            IsLoad = false;

            // Nothing applies to this ticket, so there is nothing to sign.
            if (!_waivers.Any())
            {
                await CheckInAsync();
                return;
            }

            ShowWaiver(0);
        }

        /// <summary>
        /// Takes the event's current waivers from the server and keeps a copy on the device, so
        /// waivers can be signed without a network too. Event set-up runs it as well, so its
        /// waiver option follows the event.
        /// </summary>
        public static async Task<List<Waiver>> LoadWaiversAsync(long productId)
        {
            var waiverDtos = App.Current.IsConnected
                ? await DependencyLocator.Resolve<IProductsApiService>().GetWaiverVersionByProductIdSpecial(productId, "en_US")
                : null;

            using (var context = new ApplicationContext())
            {
                var storedWaivers = context.WaiversProp.Where(w => w.ProductId == productId).ToList();
                if (waiverDtos == null)
                {
                    return storedWaivers;
                }

                var waivers = DependencyLocator.Resolve<IWaiverRepository>().Map(waiverDtos, productId).ToList();
                await context.ReplaceEntitiesAsync(storedWaivers, waivers);
                return waivers;
            }
        }

        private void ShowWaiver(int index)
        {
            var waiver = _waivers[index];
            var waiverItemViewModel = new WaiverItemViewModel
            {
                NameWaiver = waiver.Name,
                DescriptionWaiver = waiver.Content
            };
            waiverItemViewModel.Action = async () => await OnSignedAsync(waiver, waiverItemViewModel);

            CurrentSignature = index + 1;
            CurrentWaiverItemViewModel = new List<WaiverItemViewModel> { waiverItemViewModel };
            ScrollView?.ScrollToAsync(0, 0, false);
        }

        /// <summary>
        /// Records the signature and shows the next waiver, or checks in after the last one. The
        /// check-in carries the last signature image.
        /// </summary>
        private async Task OnSignedAsync(Waiver waiver, WaiverItemViewModel waiverItemViewModel)
        {
            _signatureImageBase64 = waiverItemViewModel.Base64;
            _signedWaivers.Add(new SignedWaiversDto
            {
                RegistrantId = App.CurrentCheckInItemViewModel.RegistrantId,
                WaiverId = waiver.WaiverId,
                WaiverVersionId = waiver.WaiverVersionId,
                WaiverSigned = true,
                DateSigned = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                SignedDuring = "CHECKIN"
            });

            if (CurrentSignature < CountOfSignatures)
            {
                ShowWaiver(CurrentSignature);
                return;
            }

            await CheckInAsync();
        }

        private async Task CheckInAsync()
        {
            IsLoad = true;

            var result = await CheckInHelper.SendCheckIn(new List<CheckInRequest>
            {
                new CheckInRequest
                {
                    ErrorMessage = null,
                    Uuid = App.CurrentCheckInItemViewModel.Uuid,
                    RegistrantId = App.CurrentCheckInItemViewModel.RegistrantId,
                    SignatureImageUrl = null,
                    SignatureImageBase64 = _signatureImageBase64,
                    DeviceId = string.IsNullOrEmpty(App.DeviceName) ? "" : App.DeviceName,
                    BibNumber = App.CurrentCheckInItemViewModel.Bib,
                    SignedWaivers = _signedWaivers.Any() ? _signedWaivers : null,
                    CheckinEmailRequested = false
                }
            });

            // Nothing was stored: the page stays open, as on the attendee id page.
            if (result == DataLoadStatus.Error)
            {
                IsLoad = false;
                return;
            }

            // The add-on quantities staged by the details page are sent with the check-in.
            if (App.CurrentRequestFulfilledQuantityList?.RequestFulfilledQuantity != null &&
                App.CurrentRequestFulfilledQuantityList.RequestFulfilledQuantity.Any() &&
                App.RelatedProductMapStringsArr != null && App.RelatedProductMapStringsArr.Any())
            {
                await CheckInHelper.UpdateFullFillQuantityRelatedMapString(App.RelatedProductMapStringsArr);
                await _invoiceApiService.UpdateFulfilledQuantityBulk(App.CurrentRequestFulfilledQuantityList);
            }

            App.CurrentRequestFulfilledQuantityList = null;

            if (CrossVibrate.Current.CanVibrate)
                CrossVibrate.Current.Vibration(TimeSpan.FromSeconds(1));

            // This page sits above the details and attendee id pages when their steps are on.
            var modalsToClose = 1 + (App.IsRegDetail ? 1 : 0) + (App.IsAttendyNum ? 1 : 0);
            for (var i = 0; i < modalsToClose; i++)
            {
                await NavigationService.PopModalAsync(false);
            }

            IsLoad = false;
            await PopupNavigation.Instance.PushAsync(new CheckInSuccessPopup(), true);
        }

        #endregion
    }
}
