/*
 * Backs one waiver signing item. The view sets SignatureFromStream to deliver the signature image
 * bytes and Action as a callback. DoneSigningCommand runs ActionActivate, which stores the bytes,
 * makes a Base64 copy and then fires Action. The commands share one _isClick flag, so the cancel
 * and done taps do not overlap. Setting NameWaiver also rewrites the consent sentence shown under
 * the signature.
 */
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.Views.Popups;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Components
{
    public class WaiverItemViewModel : BaseViewModel
    {
        #region -- Private fields --

        private string _nameWaiver;
        private string _descriptionWaiver;
        private string _signDescription;
        private bool _isEndPaint;
        /// <summary>
        /// Shared between cancel and done; while it is true, both commands return at once.
        /// </summary>
        private bool _isClick;

        #endregion
        #region -- Public properties --

        public string Base64 { get; set; }

        public Action Action { get; set; }

        /// <summary>
        /// Must be assigned before ActionActivate runs, because it is awaited with no null check.
        /// </summary>
        public Func<Task<byte[]>> SignatureFromStream { get; set; }

        public byte[] Signature { get; set; }

        public ICommand CancelSignatureCommand => new Command(async () =>
        {
            if (_isClick)
                return;

            _isClick = true;
            // Cleared before the cancel popup opens. The guard flag is reset only after the push
            // has completed.
            App.CurrentRequestFulfilledQuantityList = null;
            await PopupNavigation.Instance.PushAsync(new CancelWaiverPopup(), true);
            _isClick = false;
        });

        public ICommand DoneSigningCommand => new Command(async() =>
        {
            // Ignores repeated taps while a previous tap is still being handled. Taps are taken
            // again when no signature was handed on.
            if (_isClick)
                return;

            _isClick = true;
            try
            {
                await ActionActivate();
            }
            finally
            {
                // Once a signature has been handed on, the flag stays true, so later cancel and
                // done taps on this item are ignored.
                _isClick = Signature != null;
            }
        });


        /// <summary>
        /// EndPaint and Clear only flip IsEndPaint, which lets the view tell whether a stroke has
        /// finished since the last clear.
        /// </summary>
        public ICommand EndPaintCommand => new Command(() =>
        {
            IsEndPaint = true;
        });

        public ICommand ClearCommand => new Command(() =>
        {
            IsEndPaint = false;
        });

        public async Task ActionActivate()
        {
            // A null result leaves Base64 and Action untouched, so the item can be signed again.
            this.Signature = await SignatureFromStream();
            if (Signature != null)
            {
                // Base64 is set before Action runs, so the callback can already read it.
                Base64 = Convert.ToBase64String(Signature);
                this.Action?.Invoke();
            }
        }

        public string NameWaiver
        {
            get => _nameWaiver;
            set
            {
                SetProperty(ref _nameWaiver, value);
                SignDescriprion = $"By signing this, I have read and agree to \"{value}\"";
            }
        }

        public string DescriptionWaiver
        {
            get => _descriptionWaiver;
            set => SetProperty(ref _descriptionWaiver, value);
        }

        public string SignDescriprion
        {
            get => _signDescription;
            set => SetProperty(ref _signDescription, value);
        }

        public bool IsEndPaint
        {
            get => _isEndPaint;
            set => SetProperty(ref _isEndPaint, value);
        }
        #endregion
    }
}
