using EventCheckIn.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventSetupPage : ContentPage
    {
        public EventSetupPage()
        {
            InitializeComponent();
            // Orientation is locked only on platforms other than Android; Android keeps its
            // default rotation behavior.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            (this.BindingContext as EventSetupViewModel).BackButtonCommand.Execute(null);
            // Returning true marks the back press as handled, so the page stays open and closing
            // is left to the view model's command.
            return true;
        }
    }
}
