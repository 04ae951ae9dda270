/*
 * Code-behind for a XAML content view whose markup is compiled at build time; it adds no logic of
 * its own.
 */
using EventCheckIn.ViewModels.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventStatus : ContentView
    {
        public EventStatus()
        {
            // Builds the elements declared in the XAML, so it must run before any of them are
            // accessed.
            InitializeComponent();
        }
    }
}
