/*
 * Backs the terms and conditions page, setting its title and popping it off the navigation stack
 * when the back button command runs.
 */
using EventCheckIn.ViewModels.Base;
using System.Windows.Input;
using Xamarin.Forms;


namespace EventCheckIn.ViewModels
{
    public class TermsViewModel : BaseViewModel
    {
        public TermsViewModel()
        {
            Title = "Terms and Conditions";
        }

        public ICommand BackButtonCommand => new Command(BackButtonPopups);

        public void BackButtonPopups()
        {
            NavigationService.PopAsync();
        }
    }
}
