// Local stand-in for the NuGet package Rg.Plugins.Popup (Rg.Plugins.Popup.Pages.PopupPage).
// A popup is a ContentPage shown above everything else; PopupNavigation drives its lifecycle.
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get { return (bool)GetValue(CloseWhenBackgroundIsClickedProperty); }
            set { SetValue(CloseWhenBackgroundIsClickedProperty, value); }
        }

        public event EventHandler BackgroundClicked;

        // A tap outside the popup's content, as the device's touch layer reports it. Returns true
        // when the popup handled it itself (so it stays open), false when it was closed here.
        public async Task<bool> SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            if (OnBackgroundClicked())
            {
                return true;
            }
            if (CloseWhenBackgroundIsClicked && PopupNavigation.Instance.PopupStack.Contains(this))
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
            return false;
        }

        // Returning true means the page handled the tap and the popup is not closed here.
        protected virtual bool OnBackgroundClicked()
        {
            return false;
        }

        protected virtual void OnAppearingAnimationBegin()
        {
        }

        protected virtual void OnAppearingAnimationEnd()
        {
        }

        protected virtual void OnDisappearingAnimationBegin()
        {
        }

        protected virtual void OnDisappearingAnimationEnd()
        {
        }

        protected virtual Task OnAppearingAnimationBeginAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnAppearingAnimationEndAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnDisappearingAnimationBeginAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnDisappearingAnimationEndAsync()
        {
            return Task.CompletedTask;
        }

        internal async Task AppearingAnimationBegin()
        {
            OnAppearingAnimationBegin();
            await OnAppearingAnimationBeginAsync();
        }

        internal async Task AppearingAnimationEnd()
        {
            OnAppearingAnimationEnd();
            await OnAppearingAnimationEndAsync();
        }

        internal async Task DisappearingAnimationBegin()
        {
            OnDisappearingAnimationBegin();
            await OnDisappearingAnimationBeginAsync();
        }

        internal async Task DisappearingAnimationEnd()
        {
            OnDisappearingAnimationEnd();
            await OnDisappearingAnimationEndAsync();
        }
    }
}
