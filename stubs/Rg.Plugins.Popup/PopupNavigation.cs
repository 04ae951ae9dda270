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
        event EventHandler<PopupNavigationEventArgs> Pushing;
        event EventHandler<PopupNavigationEventArgs> Pushed;
        event EventHandler<PopupNavigationEventArgs> Popping;
        event EventHandler<PopupNavigationEventArgs> Popped;

        IReadOnlyList<PopupPage> PopupStack { get; }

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

        public static void SetInstance(IPopupNavigation instance)
        {
            _instance = instance;
        }
    }

    internal sealed class PopupNavigationImpl : IPopupNavigation
    {
        private readonly object _gate = new object();
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public event EventHandler<PopupNavigationEventArgs> Pushing;
        public event EventHandler<PopupNavigationEventArgs> Pushed;
        public event EventHandler<PopupNavigationEventArgs> Popping;
        public event EventHandler<PopupNavigationEventArgs> Popped;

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
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                lock (_gate)
                {
                    if (_stack.Contains(page))
                    {
                        throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                    }
                }
                Pushing?.Invoke(this, new PopupNavigationEventArgs(page, animate));
                // Shown as a page is shown: attached to the application (resources, bindings), then Appearing.
                page.Parent = Application.Current;
                lock (_gate)
                {
                    _stack.Add(page);
                }
                await page.AppearingAnimationBegin();
                page.SendAppearing();
                await page.AppearingAnimationEnd();
                Pushed?.Invoke(this, new PopupNavigationEventArgs(page, animate));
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
                await RemoveOnUiThread(page, animate);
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
                    await RemoveOnUiThread(page, animate);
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
                await RemoveOnUiThread(page, animate);
            });
        }

        private async Task RemoveOnUiThread(PopupPage page, bool animate)
        {
            lock (_gate)
            {
                // Already removed by an earlier queued call.
                if (!_stack.Contains(page))
                {
                    return;
                }
            }
            Popping?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            await page.DisappearingAnimationBegin();
            page.SendDisappearing();
            lock (_gate)
            {
                _stack.Remove(page);
            }
            await page.DisappearingAnimationEnd();
            page.Parent = null;
            Popped?.Invoke(this, new PopupNavigationEventArgs(page, animate));
        }
    }
}

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page, bool isAnimated)
        {
            Page = page;
            IsAnimated = isAnimated;
        }

        public PopupPage Page { get; }

        public bool IsAnimated { get; }
    }
}
