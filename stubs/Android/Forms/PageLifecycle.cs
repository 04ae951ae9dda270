// Local stand-in, so the app runs without a device: what Xamarin.Forms' Android platform and its
// renderers do with pages. Forms Core alone sends no Appearing/Disappearing; here the visible chain
// (top modal or MainPage, then NavigationPage.CurrentPage, a FlyoutPage's (MasterDetailPage's) Flyout
// and Detail, a tab's CurrentPage)
// is followed and pages entering or leaving it are sent Appearing/Disappearing, as the renderers
// would when attached to or detached from the window.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    // The public hooks of the headless platform.
    public static class HeadlessForms
    {
        static PageTracker tracker;

        // Raised on the UI thread right after a page is sent Appearing (a page is shown).
        public static event Action<Page> PageAppeared;

        // The pages now on screen, outermost first; the last one is the innermost.
        public static IReadOnlyList<Page> VisiblePages => tracker?.Visible ?? (IReadOnlyList<Page>)Array.Empty<Page>();

        public static Page CurrentPage => VisiblePages.LastOrDefault();

        internal static void Attach(Application application)
        {
            tracker?.Detach();
            tracker = new PageTracker(application);
        }

        internal static void SetWindowAttached(bool attached)
        {
            tracker?.SetWindowAttached(attached);
        }

        internal static void OnAppeared(Page page)
        {
            PageAppeared?.Invoke(page);
        }

        // Device.OpenUri: a device would hand the address to the browser.
        internal static void OnUriOpened(Uri uri)
        {
            Console.WriteLine("OpenUri: " + uri);
        }

        internal static void OnQuit()
        {
            Console.WriteLine("QuitApplication");
        }
    }

    sealed class PageTracker
    {
        static readonly string[] containerProperties = { "MainPage", "CurrentPage", "Detail", "Flyout", "Master" };

        readonly Application application;
        List<Page> visible = new List<Page>();
        HeadlessNavigation navigation;
        bool windowAttached;
        bool refreshing;
        bool again;

        public PageTracker(Application application)
        {
            this.application = application;
            application.PropertyChanged += OnPropertyChanged;
            NewNavigation();
        }

        public IReadOnlyList<Page> Visible => visible.ToArray();

        public void Detach()
        {
            application.PropertyChanged -= OnPropertyChanged;
            foreach (Page page in visible)
            {
                page.PropertyChanged -= OnPropertyChanged;
            }
        }

        public void SetWindowAttached(bool attached)
        {
            windowAttached = attached;
            Refresh();
        }

        public void Refresh()
        {
            if (refreshing)
            {
                again = true;
                return;
            }

            refreshing = true;
            try
            {
                do
                {
                    again = false;
                    RefreshOnce();
                }
                while (again);
            }
            finally
            {
                refreshing = false;
            }
        }

        void RefreshOnce()
        {
            var now = new List<Page>();
            if (windowAttached)
            {
                IReadOnlyList<Page> modals = navigation.ModalStack;
                Collect(modals.Count > 0 ? modals[modals.Count - 1] : application.MainPage, now);
            }

            List<Page> before = visible;
            visible = now;
            for (int i = before.Count - 1; i >= 0; i--)
            {
                Page page = before[i];
                if (!now.Contains(page))
                {
                    page.PropertyChanged -= OnPropertyChanged;
                    page.SendDisappearing();
                }
            }

            foreach (Page page in now)
            {
                if (!before.Contains(page))
                {
                    page.PropertyChanged += OnPropertyChanged;
                    page.SendAppearing();
                    HeadlessForms.OnAppeared(page);
                }
            }
        }

        static void Collect(Page page, List<Page> pages)
        {
            if (page == null || pages.Contains(page))
            {
                return;
            }

            pages.Add(page);
            switch (page)
            {
                case FlyoutPage flyout:
                    Collect(flyout.Flyout, pages);
                    Collect(flyout.Detail, pages);
                    break;
                case IPageContainer<Page> container:
                    Collect(container.CurrentPage, pages);
                    break;
            }
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!containerProperties.Contains(e.PropertyName))
            {
                return;
            }

            if (sender == application && e.PropertyName == "MainPage")
            {
                // A device builds a new platform for a new MainPage: the modal stack starts empty.
                NewNavigation();
            }

            Refresh();
        }

        void NewNavigation()
        {
            navigation = new HeadlessNavigation(this);
            application.NavigationProxy.Inner = navigation;
        }
    }

    // The platform's INavigation behind Application.NavigationProxy: it holds the modal stack.
    sealed class HeadlessNavigation : INavigation
    {
        readonly PageTracker tracker;
        readonly List<Page> modals = new List<Page>();

        public HeadlessNavigation(PageTracker tracker)
        {
            this.tracker = tracker;
        }

        public IReadOnlyList<Page> ModalStack => modals.ToArray();

        public IReadOnlyList<Page> NavigationStack => Array.Empty<Page>();

        public Task PushModalAsync(Page page)
        {
            return PushModalAsync(page, true);
        }

        public Task PushModalAsync(Page page, bool animated)
        {
            modals.Add(page);
            tracker.Refresh();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            return PopModalAsync(true);
        }

        public Task<Page> PopModalAsync(bool animated)
        {
            if (modals.Count == 0)
            {
                throw new InvalidOperationException("PopModalAsync must not be called when the modal stack is empty.");
            }

            Page page = modals[modals.Count - 1];
            modals.RemoveAt(modals.Count - 1);
            tracker.Refresh();
            return Task.FromResult(page);
        }

        public void InsertPageBefore(Page page, Page before)
        {
            throw Global("InsertPageBefore");
        }

        public Task<Page> PopAsync()
        {
            throw Global("PopAsync");
        }

        public Task<Page> PopAsync(bool animated)
        {
            throw Global("PopAsync");
        }

        public Task PopToRootAsync()
        {
            throw Global("PopToRootAsync");
        }

        public Task PopToRootAsync(bool animated)
        {
            throw Global("PopToRootAsync");
        }

        public Task PushAsync(Page page)
        {
            throw Global("PushAsync");
        }

        public Task PushAsync(Page page, bool animated)
        {
            throw Global("PushAsync");
        }

        public void RemovePage(Page page)
        {
            throw Global("RemovePage");
        }

        static Exception Global(string name)
        {
            return new InvalidOperationException(name + " is not supported globally on Android, please use a NavigationPage.");
        }
    }
}
