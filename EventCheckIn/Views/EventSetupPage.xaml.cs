/*
 * Code-behind for an event setup page. After the XAML loads, the constructor gives the
 * ProductVariantsView list a row template built in code, and it locks orientation to portrait on
 * every platform but Android. Each row binds to its item and takes colours and font from the
 * page's resources, falling back to the application's. The hardware back button goes to the view
 * model's BackButtonCommand.
 */
using EventCheckIn.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventSetupPage : ContentPage
    {
        public EventSetupPage()
        {
            InitializeComponent();
            // This must come after InitializeComponent, which creates ProductVariantsView.
            ProductVariantsView.ItemTemplate = CreateItemTemplate();
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                Plugin.DeviceOrientation.CrossDeviceOrientation.Current.LockOrientation(Plugin.DeviceOrientation.Abstractions.DeviceOrientations.Portrait);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            (this.BindingContext as EventSetupViewModel).BackButtonCommand.Execute(null);
            // Returning true marks the press as handled, so the page isn't popped by default and
            // the command decides navigation.
            return true;
        }

        private DataTemplate CreateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Spacing = 0 };
                layout.SetBinding(BackgroundColorProperty, "BackgroundColor");

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.TextColor = (Color)FindResource("Grey0");
                nameLabel.FontFamily = (OnPlatform<string>)FindResource("OpenSans");
                // The font size comes from the item's Fs15 property, not from a fixed value.
                nameLabel.SetBinding(Label.FontSizeProperty, "Fs15");
                nameLabel.Margin = new Thickness(5);
                layout.Children.Add(nameLabel);

                var divider = new BoxView
                {
                    HeightRequest = 2,
                    BackgroundColor = (Color)FindResource("Tertiary4"),
                    Margin = new Thickness(-1, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                layout.Children.Add(divider);

                return layout;
            });
        }

        private object FindResource(string key)
        {
            // A key in the page's own resources takes precedence over the application-wide one.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
