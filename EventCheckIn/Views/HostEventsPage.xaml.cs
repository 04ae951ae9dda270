/*
 * Code-behind for a page that shows a host's events and organizations, driven by the
 * HostEventsViewModel held in its binding context. The constructor gives the view model the page's
 * scroll view and sets the item templates for the two bindable layouts. While the page is visible,
 * it follows connectivity changes and shows the state as the first toolbar item's icon. On
 * leaving, it stops listening and copies the view model's current organization to App.
 * Search-entry focus events and the back button drive the view model's search command and focus
 * flag.
 */
using EventCheckIn.Components;
using EventCheckIn.Helpers;
using EventCheckIn.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HostEventsPage : ContentPage
    {
        public HostEventsPage()
        {
            // This call must run first, because ScrollView, the layouts and the binding context
            // cast on the next line are used right after it.
            InitializeComponent();
            (BindingContext as HostEventsViewModel).ScrollView = ScrollView;
            BindableLayout.SetItemTemplate(EventsLayout, CreateEventTemplate());
            BindableLayout.SetItemTemplate(OrganizationsLayout, CreateOrganizationTemplate());
            // The platform name is lowercased before comparing, so only Android keeps free
            // rotation and every other platform is locked to portrait.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetConnectionIcon(ConnectivityHelper.Current.State);
            // Removing the handler before adding it keeps exactly one subscription, even if
            // OnAppearing runs twice without OnDisappearing between.
            ConnectivityHelper.Current.ConnectionStateChanged -= OnConnectionStateChanged;
            ConnectivityHelper.Current.ConnectionStateChanged += OnConnectionStateChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ConnectivityHelper.Current.ConnectionStateChanged -= OnConnectionStateChanged;
            var viewModel = BindingContext as HostEventsViewModel;
            // The view model's selection is copied to App before leaving.
            App.CurrentOrganization = viewModel.CurrentOrganization;
            viewModel.IsFocused = false;
        }

        private void EntryWithoutLine_Unfocused(object sender, FocusEventArgs e)
        {
            var viewModel = BindingContext as HostEventsViewModel;
            // Leaving the search entry runs the search with its current text, passing a null
            // parameter.
            viewModel.SearchCommand.Execute(null);
            viewModel.IsFocused = false;
        }

        private void EntryWithoutLine_Focused(object sender, FocusEventArgs e)
        {
            var viewModel = BindingContext as HostEventsViewModel;
            viewModel.IsFocused = true;
        }

        protected override bool OnBackButtonPressed()
        {
            var viewModel = BindingContext as HostEventsViewModel;
            // The search text is cleared before the search runs, so the lists are reloaded
            // unfiltered before normal back navigation.
            viewModel.SearchString = string.Empty;
            viewModel.SearchCommand.Execute(null);
            return base.OnBackButtonPressed();
        }

        private void OnConnectionStateChanged(object sender, ConnectionStateData e)
        {
            // The connectivity event can be raised off the UI thread, so the icon update is moved
            // to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                SetConnectionIcon(e.Connection);
            });
        }

        private void SetConnectionIcon(ConnectionState state)
        {
            // Only the first toolbar item shows the connection icon, and nothing happens if the
            // page has no toolbar items.
            if (ToolbarItems.Any())
                ToolbarItems[0].IconImageSource = ConnectivityHelper.GetConnectionStateIcon(state);
        }

        // Item template for the host's events: an event card bound to the item itself.
        private DataTemplate CreateEventTemplate()
        {
            return new DataTemplate(() =>
            {
                var eventView = new Event();
                eventView.SetBinding(BindingContextProperty, new Binding("."));
                return eventView;
            });
        }

        // Item template for the host's organizations: an organization card bound to the item itself.
        private DataTemplate CreateOrganizationTemplate()
        {
            return new DataTemplate(() =>
            {
                var organizationView = new Organization();
                organizationView.SetBinding(BindingContextProperty, new Binding("."));
                return organizationView;
            });
        }
    }
}
