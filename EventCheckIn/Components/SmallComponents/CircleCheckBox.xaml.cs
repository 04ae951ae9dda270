using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components.SmallComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CircleCheckBox : ContentView
    {
        public CircleCheckBox() {
            // The binding context, a CircleCheckboxViewModel, comes from the parent.
            InitializeComponent();
        }
    }
}
