using EventCheckIn.DAL.Models.Attendees.RelatedProduct;
using EventCheckIn.ViewModels.Base;
using System.Windows.Input;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Components
{
    /// <summary>
    /// One add-on line of an attendee. A tick means the whole ordered quantity was handed out; the
    /// owning page writes FullFillQuantity back to RelatedProductMapStrings and the server.
    /// </summary>
    public class AttendeeItemViewModel : BaseViewModel
    {
        #region -- Private fields --
        private bool _isCheck;
        private int _fullFillQuantity;

        #endregion
        #region -- Public properties --
        public ICommand CheckCommand => new Command(ChangeCheckStatus);

        public long OrderLineId { get; set; }

        public int Quantity { get; set; }

        /// <summary>
        /// Setting it also sets IsCheck, so Quantity must be set first: a line is ticked once
        /// everything ordered was handed out.
        /// </summary>
        public int FullFillQuantity
        {
            get => _fullFillQuantity;
            set
            {
                SetProperty(ref _fullFillQuantity, value);
                IsCheck = Quantity > 0 && value >= Quantity;
            }
        }

        public RelatedProductMapString RelatedProductMapStrings { get; set; }

        public bool IsCheck
        {
            get => _isCheck;
            set => SetProperty(ref _isCheck, value);
        }
        #endregion
        #region -- Private helpers --
        /// <summary>
        /// Ticking hands out the whole quantity, unticking takes it all back.
        /// </summary>
        private void ChangeCheckStatus()
        {
            FullFillQuantity = IsCheck ? 0 : Quantity;
        }
        #endregion
    }
}
