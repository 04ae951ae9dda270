/*
 * Navigation for a Xamarin.Forms app: Initialize takes the Application. Pages can be set as a
 * master-detail pair or as a standalone page with an optional view model, then pushed and popped.
 */
using EventCheckIn.Constants;
using EventCheckIn.ViewModels.Base;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace EventCheckIn.Services.Interfaces
{
    public interface INavigationService
    {
        void Initialize(Application app);

        void SetMainMasterDetailPage(PageConstants.Pages master, PageConstants.Pages detail);

        void SetPageWithoutMasterDetail(PageConstants.Pages page, BaseViewModel viewModel = null);

        Task PushAsync(NavigationPushInfo pushInfo);

        Task PopAsync();

        /// <summary>
        /// Takes an explicit animation flag, which PopAsync does not.
        /// </summary>
        Task PopModalAsync(bool isAnimate);

        void ShowMenu();
    }
}
