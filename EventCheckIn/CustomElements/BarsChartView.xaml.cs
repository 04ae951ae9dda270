/*
 * Provides a reusable Xamarin.Forms view whose content is defined entirely in its XAML markup,
 * compiled at build time, with no extra code-behind logic.
 */
using EventCheckIn.ViewModels.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.CustomElements
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarsChartView : ContentView
    {
        ///////////////////////////////////////////////////////////////////////////////////////////
        #region GUI EVENT HANDLERS
        public BarsChartView()
        {
            // Builds the XAML-declared elements; any code touching named children must run after
            // this call.
            InitializeComponent();
        }
        #endregion
    }
}
