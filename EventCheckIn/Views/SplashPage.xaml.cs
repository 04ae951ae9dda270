/*
 * Shows the splash page's compiled XAML view, then starts auth token validation in the background.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            InitializeComponent();

            // Runs on a thread-pool thread without being awaited, so the constructor returns
            // before validation finishes.
            Task.Run(async () => await App.Current.ValidateAuthTokenAsync());
        }
    }
}
