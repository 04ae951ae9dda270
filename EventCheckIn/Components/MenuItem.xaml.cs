/*
 * Code-behind for a reusable Xamarin.Forms view whose content is declared in XAML compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItem : ContentView
    {
        #region Ctor

        public MenuItem()
        {
            // Builds the XAML-declared content; without this call the view stays empty.
            InitializeComponent();
        }

        #endregion Ctor
    }
}
