// Local stand-in for the NuGet package Refractored.XamForms.PullToRefresh (namespace
// Refractored.XamForms.PullToRefresh; the Android renderer's Init is in stubs/Android).
// There is no touch screen: a test pulls with Pull(), as the renderer reports a user's pull.
using System.Windows.Input;
using Xamarin.Forms;

namespace Refractored.XamForms.PullToRefresh
{
    public class PullToRefreshLayout : ContentView
    {
        public static readonly BindableProperty IsRefreshingProperty =
            BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(PullToRefreshLayout), false, BindingMode.TwoWay);

        public static readonly BindableProperty IsPullToRefreshEnabledProperty =
            BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(PullToRefreshLayout), true);

        public static readonly BindableProperty RefreshCommandProperty =
            BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(PullToRefreshLayout), null);

        public static readonly BindableProperty RefreshCommandParameterProperty =
            BindableProperty.Create(nameof(RefreshCommandParameter), typeof(object), typeof(PullToRefreshLayout), null);

        public bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingProperty); }
            set { SetValue(IsRefreshingProperty, value); }
        }

        public bool IsPullToRefreshEnabled
        {
            get { return (bool)GetValue(IsPullToRefreshEnabledProperty); }
            set { SetValue(IsPullToRefreshEnabledProperty, value); }
        }

        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(RefreshCommandProperty); }
            set { SetValue(RefreshCommandProperty, value); }
        }

        public object RefreshCommandParameter
        {
            get { return GetValue(RefreshCommandParameterProperty); }
            set { SetValue(RefreshCommandParameterProperty, value); }
        }

        // A user's pull: shows the spinner and runs RefreshCommand; the command clears IsRefreshing.
        public bool Pull()
        {
            var command = RefreshCommand;
            if (!IsPullToRefreshEnabled || IsRefreshing || command == null || !command.CanExecute(RefreshCommandParameter))
            {
                return false;
            }
            IsRefreshing = true;
            command.Execute(RefreshCommandParameter);
            return true;
        }
    }
}
