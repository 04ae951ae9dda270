// Local stand-in for the NuGet package Rg.Plugins.Popup (Rg.Plugins.Popup.Pages.PopupPage).
// A popup is a ContentPage shown above everything else; PopupNavigation drives its lifecycle.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        // A tap outside the popup's content; returning true means the page handled it. The app's
        // popups override it; no tap is delivered here.
        protected virtual bool OnBackgroundClicked()
        {
            return false;
        }

        protected virtual void OnDisappearingAnimationEnd()
        {
        }

        protected virtual Task OnDisappearingAnimationEndAsync()
        {
            return Task.CompletedTask;
        }

        internal async Task DisappearingAnimationEnd()
        {
            OnDisappearingAnimationEnd();
            await OnDisappearingAnimationEndAsync();
        }
    }
}
