// Local stand-in for the NuGet package Rg.Plugins.Popup (Rg.Plugins.Popup.Services.PopupNavigation).
// Keeps a real popup stack. Every change runs on the Forms UI thread, whatever thread calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        /// <summary>
        /// Only Pushed is declared and raised in this stub; Rg.Plugins.Popup's interface also has
        /// Pushing, Popping and Popped events.
        /// </summary>
        event EventHandler<PopupNavigationEventArgs> Pushed;

        IReadOnlyList<PopupPage> PopupStack { get; }

        /// <summary>
        /// Every method here ignores animate, so pages appear and leave at once; Rg.Plugins.Popup
        /// plays the popup's animation when animate is true.
        /// </summary>
        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    public static class PopupNavigation
    {
        private static IPopupNavigation _instance;

        public static IPopupNavigation Instance
        {
            get { return _instance ?? (_instance = new PopupNavigationImpl()); }
        }
    }

    internal sealed class PopupNavigationImpl : IPopupNavigation
    {
        private readonly object _gate = new object();
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public event EventHandler<PopupNavigationEventArgs> Pushed;

        // A snapshot, so readers on other threads (CheckInSuccessPopup) never see it change under them.
        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (_gate)
                {
                    return _stack.ToArray();
                }
            }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            return Device.InvokeOnMainThreadAsync(() =>
            {
                lock (_gate)
                {
                    if (_stack.Contains(page))
                    {
                        throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                    }
                }
                // Shown as a page is shown: attached to the application (resources, bindings), then Appearing.
                page.Parent = Application.Current;
                lock (_gate)
                {
                    _stack.Add(page);
                }
                page.SendAppearing();
                Pushed?.Invoke(this, new PopupNavigationEventArgs(page));
            });
        }

        public Task PopAsync(bool animate = true)
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                PopupPage page;
                lock (_gate)
                {
                    if (_stack.Count == 0)
                    {
                        throw new IndexOutOfRangeException("No Page in PopupStack");
                    }
                    page = _stack[_stack.Count - 1];
                }
                await RemoveOnUiThread(page);
            });
        }

        public Task PopAllAsync(bool animate = true)
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                PopupPage[] pages;
                lock (_gate)
                {
                    if (_stack.Count == 0)
                    {
                        throw new IndexOutOfRangeException("No Page in PopupStack");
                    }
                    pages = _stack.AsEnumerable().Reverse().ToArray();
                }
                foreach (var page in pages)
                {
                    await RemoveOnUiThread(page);
                }
            });
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                lock (_gate)
                {
                    if (!_stack.Contains(page))
                    {
                        throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
                    }
                }
                await RemoveOnUiThread(page);
            });
        }

        private async Task RemoveOnUiThread(PopupPage page)
        {
            lock (_gate)
            {
                // Already removed by an earlier queued call.
                if (!_stack.Contains(page))
                {
                    return;
                }
            }
            page.SendDisappearing();
            lock (_gate)
            {
                _stack.Remove(page);
            }
            // No disappearing animation runs in this stub, so the animation-end hooks follow the
            // removal directly; Rg.Plugins.Popup calls them once its animation has finished.
            await page.DisappearingAnimationEnd();
            page.Parent = null;
        }
    }
}

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page)
        {
            Page = page;
        }

        public PopupPage Page { get; }
    }
}
