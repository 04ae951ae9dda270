/*
 * Backs a reusable Xamarin.Forms view whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TicketType : ContentView
    {
        public TicketType()
        {
            // Builds the XAML-declared children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
