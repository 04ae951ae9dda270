/*
 * Code-behind for a compiled-XAML content view whose only logic is loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components.ChartComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarChart : ContentView
    {
        public BarChart()
        {
            // Builds the elements declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
