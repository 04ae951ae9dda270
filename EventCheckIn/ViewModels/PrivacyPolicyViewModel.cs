/*
 * Sets the privacy policy page title and offers a back command.
 */
using System.Windows.Input;
using EventCheckIn.ViewModels.Base;
using Xamarin.Forms;

namespace EventCheckIn.ViewModels
{
    public class PrivacyPolicyViewModel : BaseViewModel
    {
        public PrivacyPolicyViewModel()
        {
            this.Title = "Privacy Policy";

        }


        public ICommand BackButtonCommand
        {
            get { return new Command(BackButtonPopups); }
        }

        /// <summary>
        /// Pops the current page without awaiting the navigation.
        /// </summary>
        public void BackButtonPopups()
        {
            NavigationService.PopAsync();
        }
    }
}
