/*
 * Xamarin.Forms content view whose layout comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components.ChartComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarChartTimeLabel : ContentView
    {
        public BarChartTimeLabel()
        {
            // Builds the XAML-defined children; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
