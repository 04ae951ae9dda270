using System.Collections.ObjectModel;
using System.Collections.Specialized;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.ViewModels.Components.ChartComponents;

namespace EventCheckIn.ViewModels.Components
{
    /// <summary>
    /// The bars of the stats chart. A null or empty Bars is the no-data state. The stats screen
    /// clears and refills the same collection, so IsBarsEmpry follows its changes too.
    /// </summary>
    public class BarsChartViewModel : BaseViewModel
    {
        #region -- Private fields --

        private ObservableCollection<BarChartViewModel> _bars;

        #endregion
        #region -- Public properties --

        public ObservableCollection<BarChartViewModel> Bars
        {
            get => _bars;
            set
            {
                if (_bars != null)
                {
                    _bars.CollectionChanged -= Bars_CollectionChanged;
                }
                SetProperty(ref _bars, value);
                if (_bars != null)
                {
                    _bars.CollectionChanged += Bars_CollectionChanged;
                }
                OnPropertyChanged(nameof(IsBarsEmpry));
            }
        }

        public bool IsBarsEmpry => Bars == null || Bars.Count == 0;

        #endregion

        private void Bars_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsBarsEmpry));
        }
    }
}
