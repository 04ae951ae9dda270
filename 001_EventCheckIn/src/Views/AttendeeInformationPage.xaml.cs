using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendeeInformationPage : ContentPage
    {
        public AttendeeInformationPage()
        {
            InitializeComponent();
            // The portrait lock is skipped only on Android.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }

		protected override bool OnBackButtonPressed()
		{
            base.OnBackButtonPressed();
            var viewModel = BindingContext as AttendeeInformationViewModel;
            viewModel.BackButtonCommand.Execute(null);

            // Returning true marks the back press as handled, so the default navigation does not
            // pop the page; leaving the page is up to the view model's command.
            return true;
		}
	}
}
