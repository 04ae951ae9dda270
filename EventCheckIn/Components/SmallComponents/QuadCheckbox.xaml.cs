/*
 * Code-behind for a XAML view with no logic beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components.SmallComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuadCheckbox : ContentView
    {
        public QuadCheckbox() {
            // Builds the compiled XAML children; named elements are null before this runs.
            InitializeComponent();
        }
    }
}
