/*
 * A bindable label holding one Time string. Through BaseViewModel, each instance also copies
 * sizing values and resolves navigation.
 */
using EventCheckIn.ViewModels.Base;

namespace EventCheckIn.ViewModels.Components.ChartComponents
{
    public class BarChartTimeLabel : BaseViewModel
    {
        #region -- Private fields --

        private string _time;

        #endregion
        #region -- Public properties --

        public string Time
        {
            get => _time;
            set => SetProperty(ref _time, value);
        }
        #endregion
    }
}
