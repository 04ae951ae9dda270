/*
 * Code-behind for a reusable content view whose layout comes entirely from its compiled XAML.
 */
using EventCheckIn.ViewModels.Components;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingCell : ContentView
    {
        public SettingCell()
        {
            // Builds the children declared in the XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
