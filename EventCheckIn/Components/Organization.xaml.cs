/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Organization : ContentView
    {
        public Organization()
        {
            // Builds the child elements declared in the XAML markup.
            InitializeComponent();
        }
    }
}
