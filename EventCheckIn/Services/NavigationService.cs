/*
 * Builds pages from PageConstants values by reflection and places them in the Xamarin.Forms
 * application, either as a plain NavigationPage root or inside a MasterDetailPage whose Detail is
 * a NavigationPage. The application sits in a static field set by Initialize, so all instances
 * share it and Initialize must run before any other call. Push and pop first check whether
 * MainPage is exactly a MasterDetailPage and use its Detail stack if so, otherwise MainPage
 * itself.
 */
using EventCheckIn.Constants;
using EventCheckIn.ViewModels.Base;
using System;
using System.Threading.Tasks;
using EventCheckIn.Services.Interfaces;
using Xamarin.Forms;

namespace EventCheckIn.Services
{
    public sealed class NavigationService : INavigationService
    {
        private static Application _app;
        private static Page BufferPage;

        public void Initialize(Application app)
        {
            _app = app;
        }

        /// <summary>
        /// Replaces the whole root with a new navigation stack, dropping any master-detail layout;
        /// a given view model becomes the page's binding context.
        /// </summary>
        public void SetPageWithoutMasterDetail(PageConstants.Pages page, BaseViewModel viewModel = null)
        {
            _app.MainPage = new NavigationPage(GetInitializedPage(page, viewModel))
            {
                BarTextColor = Color.White
            };
        }

        public void ShowMenu()
        {
            (_app.MainPage as MasterDetailPage).IsPresented = true;
        }

        /// <summary>
        /// The master is used bare while the detail is wrapped in a NavigationPage, which PushAsync
        /// and PopAsync rely on when they cast Detail.
        /// </summary>
        public void SetMainMasterDetailPage(PageConstants.Pages master, PageConstants.Pages detail)
        {
            var initMaster = GetInitializedPage(master);
            var initDetail = new NavigationPage(GetInitializedPage(detail));

            var rootPage = new MasterDetailPage { Master = initMaster, Detail = initDetail };
            // On iOS the menu swipe gesture is turned off when the first detail is the check-in or
            // tutorial page; elsewhere it keeps its default.
            if (detail == PageConstants.Pages.CheckIn || detail == PageConstants.Pages.Tutorial)
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    rootPage.IsGestureEnabled = false;
                }
            }

            _app.MainPage = rootPage;
        }

        public async Task PushAsync(NavigationPushInfo pushInfo)
        {
            var newPage = GetInitializedPage(pushInfo.To);

            // The exact type test means a subclass of MasterDetailPage is handled as if MainPage
            // were a plain navigation page.
            var masterDetailPage = _app.MainPage.GetType() == typeof(MasterDetailPage) ? _app.MainPage as MasterDetailPage : null;
            if (pushInfo.To == PageConstants.Pages.CheckIn || pushInfo.To == PageConstants.Pages.Tutorial)
            {
                if (Device.RuntimePlatform == "iOS" && masterDetailPage != null)
                {
                    masterDetailPage.IsGestureEnabled = false;
                }
            }
            switch (pushInfo.Mode)
            {
                case NavigationMode.Normal:
                    if (masterDetailPage != null)
                    {
                        // Pushes onto the detail stack, then closes the menu so the new page is
                        // visible.
                        await (masterDetailPage.Detail as NavigationPage)?.PushAsync(newPage);
                        masterDetailPage.IsPresented = false;
                    }
                    else
                        await (_app.MainPage as NavigationPage)?.PushAsync(newPage);

                    break;
                case NavigationMode.Modal:
                    if (masterDetailPage != null)
                    {
                        await Device.InvokeOnMainThreadAsync(async () =>
                        {
                            // The assignment expression yields newPage, so the modal is a
                            // NavigationPage around newPage, pushed over the whole master-detail
                            // page on the main thread.
                            await _app.MainPage.Navigation.PushModalAsync(new NavigationPage(new MasterDetailPage().Detail = newPage));
                        });
                        masterDetailPage.IsPresented = false;
                    }
                    else
                        await _app.MainPage.Navigation.PushModalAsync(new NavigationPage(newPage));
                    break;
                case NavigationMode.RootPage:
                    if (masterDetailPage != null)
                    {
                        // A fresh detail stack rooted at the new page means back navigation cannot
                        // reach earlier detail pages.
                        SetRootDetailPage(masterDetailPage, newPage);
                        masterDetailPage.IsPresented = false;
                    }
                    else
                        _app.MainPage = new NavigationPage(newPage);

                    break;

                case NavigationMode.Custom:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public async Task PopAsync()
        {
            var masterDetailPage = _app.MainPage.GetType() == typeof(MasterDetailPage) ? _app.MainPage as MasterDetailPage : null;

            if (masterDetailPage != null)
                await (masterDetailPage.Detail as NavigationPage)?.PopAsync();
            else
                await (_app.MainPage as NavigationPage)?.PopAsync();
        }
        /// <summary>
        /// With an empty modal stack nothing is popped, so calling this when no modal is shown does
        /// nothing.
        /// </summary>
        public async Task PopModalAsync(bool isAnimate)
        {
            if (_app.MainPage.Navigation.ModalStack.Count != 0)
            {
                await _app.MainPage.Navigation.PopModalAsync(isAnimate);
            }
        }
        private static void SetRootDetailPage(MasterDetailPage masterDetailPage, Page newPage)
        {
            masterDetailPage.Detail = new NavigationPage(newPage);
        }

        /// <summary>
        /// Without a view model the page keeps whatever binding context it set itself.
        /// </summary>
        public Page GetInitializedPage(PageConstants.Pages pageTo, BaseViewModel viewModel = null)
        {
            var page = GetPage(pageTo);

            if (viewModel != null)
                page.BindingContext = viewModel;

            return page;
        }

        private static ContentPage GetPage(PageConstants.Pages page)
        {
            if (page == PageConstants.Pages.Unknown)
            {
                return null;
            }

            var pageType = PageConstants.PagesToPageType(page);
            try
            {
                // The as cast gives null when the mapped type is not a ContentPage; any exception
                // from creating it is rethrown as TypeLoadException naming the type.
                return Activator.CreateInstance(pageType) as ContentPage;
            }
            catch (Exception e)
            {
                throw new TypeLoadException("Unable create instance for " + pageType.Name, e);
            }
        }
    }
}
