/*
 * Code-behind for a Xamarin.Forms view whose layout is defined and compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnswerOnQuestionsView : ContentView
    {
        public AnswerOnQuestionsView()
        {
            // Loads the XAML-declared controls; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
