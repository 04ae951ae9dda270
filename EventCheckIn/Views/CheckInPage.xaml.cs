/*
 * Shows the attendee list for check-in and hands its actions to the CheckInViewModel in
 * BindingContext. The constructor picks a row template for the platform and locks non-Android
 * devices to portrait. OnAppearing subscribes to connectivity changes, sets the first toolbar icon
 * and may start the view model's timer. OnDisappearing undoes this: it unsubscribes, resets the
 * view-model flags, stops the timer and sends "DeleteCurrentTool". Focus events on the search
 * entry set IsFocused, and losing focus also runs the search.
 */
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System;
using System.Linq;
using EventCheckIn.Components;
using EventCheckIn.Helpers;
using EventCheckIn.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckInPage : ContentPage
    {
        public CheckInPage()
        {
            InitializeComponent();

            // The rows are ViewCells built in code; CheckInItemForiOS needs its ViewCell parent.
            AttendeesList.ItemTemplate = Device.RuntimePlatform == Device.iOS ? IosItemTemplate : AndroidItemTemplate;

            TextIfListIsEmpty.Text = "There are no attendees signed up\nfor this event";

            // The lowercase comparison makes this platform check case-insensitive.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            App.IsChangeEventClicked = true;
            ((CheckInViewModel)BindingContext).BackButtonCommand.Execute(null);
            // Returning true cancels the default back navigation, so BackButtonCommand alone
            // decides what happens.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SetConnectionIcon(ConnectivityHelper.Current.State);

            // Removing the handler before adding it leaves exactly one subscription if the page
            // appears again.
            ConnectivityHelper.Current.ConnectionStateChanged -= OnConnectionStateChanged;
            ConnectivityHelper.Current.ConnectionStateChanged += OnConnectionStateChanged;

            var viewModel = ((CheckInViewModel)BindingContext);

            // OnDisappearing sets IsApearing to true, so the timer starts again whenever the page
            // returns.
            if (viewModel.IsApearing)
                viewModel.StartTimer();

            // For example, Fs15 of 15 and a bottom inset of 34 give 15 + 34 / 1.85 ≈ 33.4.
            viewModel.SaveArea = App.Current.Fs15 + this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets().Bottom / 1.85;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ConnectivityHelper.Current.ConnectionStateChanged -= OnConnectionStateChanged;
            var viewModel = ((CheckInViewModel)BindingContext);
            viewModel.IsSwipe = true;
            viewModel.IsApearing = true;
            viewModel.StopTimer();
            viewModel.IsFocused = false;
            MessagingCenter.Send<object>(this, "DeleteCurrentTool");
        }

        private void EntryWithoutLine_Unfocused(object sender, FocusEventArgs e)
        {
            var viewModel = ((CheckInViewModel)BindingContext);
            viewModel.SearchAttendeeCommand.Execute(null);
            viewModel.IsFocused = false;
        }

        private void EntryWithoutLine_Focused(object sender, FocusEventArgs e)
        {
            ((CheckInViewModel)BindingContext).IsFocused = true;
        }
        private void OnConnectionStateChanged(object sender, ConnectionStateData e)
        {
            // The event may be raised off the UI thread, so the toolbar update is posted to the
            // main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                SetConnectionIcon(e.Connection);
            });
        }

        private void SetConnectionIcon(ConnectionState state)
        {
            // The connection icon is expected to be the first toolbar item; with no items, nothing
            // changes.
            if (ToolbarItems.Any())
            {
                ToolbarItems[0].IconImageSource = ConnectivityHelper.GetConnectionStateIcon(state);
            }
        }

        private DataTemplate IosItemTemplate => new DataTemplate(() =>
        {
            var item = new CheckInItemForiOS();
            // An empty Binding makes each row's BindingContext the list item itself.
            item.SetBinding(BindingContextProperty, new Binding());
            return new ViewCell { View = item };
        });

        private DataTemplate AndroidItemTemplate => new DataTemplate(() =>
        {
            var item = new CheckInItemForAndroid();
            item.SetBinding(BindingContextProperty, new Binding());
            return new ViewCell { View = item };
        });
    }
}
