/*
 * Holds one ticket type's name, sold or used count, maximum and text colour. It keeps Percent as
 * the count's whole-number share of the maximum, and only the class itself can set Percent.
 */
using EventCheckIn.ViewModels.Base;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels.Components
{
    public class TicketTipeViewModel : BaseViewModel
    {
        string _type;
        int _count;
        int _maxCount;
        int _percent;
        Color _textColor;

        public string Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        public int Count
        {
            get => _count;
            set
            {
                SetProperty(ref _count, value);
                // Percent is recalculated only here, not when MaxCount changes, so MaxCount should
                // be set before Count.
                RecalculationPercent();
            }
        }

        public int MaxCount
        {
            get => _maxCount;
            set => SetProperty(ref _maxCount, value);
        }

        public int Percent
        {
            get => _percent;
            private set => SetProperty(ref _percent, value);
        }

        public Color TextColor
        {
            get => _textColor;
            set => SetProperty(ref _textColor, value);
        }

        /// <summary>
        /// With Count 30 and MaxCount 120 the calculation is 120 / 100 = 1.2, then 30 / 1.2 = 25.
        /// The fraction is cut, not rounded, and goes above 100 if Count exceeds MaxCount. A zero
        /// Count gives 0 without dividing, but a non-zero Count with MaxCount 0 throws.
        /// </summary>
        private void RecalculationPercent()
        {
            if (Count != 0)
            {
                var percent = (decimal)Count / ((decimal)MaxCount / 100m);
                Percent = (int)percent;
            }
            else
            {
                Percent = 0;
            }
        }
    }
}
