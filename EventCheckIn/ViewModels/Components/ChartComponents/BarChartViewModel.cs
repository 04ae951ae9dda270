/*
 * A bindable model for one chart bar with height, width, integer value and time label. Each setter
 * notifies only on real change. Width starts at 30, while height and value start at zero and the
 * time at null until they are assigned.
 */
using EventCheckIn.ViewModels.Base;

namespace EventCheckIn.ViewModels.Components.ChartComponents
{
    public class BarChartViewModel : BaseViewModel
    {
        #region -- Private fields --
        private double _barHeight;
        private double _barWidth = 30;
        private int _barValue;
        private string _time;

        #endregion
        #region -- Public properties --

        public double BarHeight
        {
            get => _barHeight;
            set => SetProperty(ref _barHeight, value);
        }

        public double BarWidth
        {
            get => _barWidth;
            set => SetProperty(ref _barWidth, value);
        }

        public int BarValue
        {
            get => _barValue;
            set => SetProperty(ref _barValue, value);
        }

        public string Time
        {
            get => _time;
            set => SetProperty(ref _time, value);
        }
        #endregion
    }
}
