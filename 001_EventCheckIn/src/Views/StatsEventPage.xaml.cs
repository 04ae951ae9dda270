using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatsEventPage : ContentPage
    {
        public StatsEventPage()
        {
            InitializeComponent();
            // Every platform except Android is locked to portrait here.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            (BindingContext as StatsEventViewModel).BackButtonCommand.Execute(null);
            // Returning true marks the back press as handled, so the default pop never runs and
            // the view model alone decides where to go.
            return true;
        }
    }
}
