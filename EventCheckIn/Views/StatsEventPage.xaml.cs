/*
 * Builds the event statistics page in code: two bindable layouts get item templates made here, and
 * a chart view is bound to the view model's FirstDonutChart. The page locks itself to portrait on
 * platforms other than Android. A hardware back press is passed to the view model's
 * BackButtonCommand. Count labels look up the OpenSans font in page resources first, then in
 * application resources.
 */
using EventCheckIn.Components;
using EventCheckIn.ViewModels;
using Microcharts.Forms;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatsEventPage : ContentPage
    {
        public StatsEventPage()
        {
            InitializeComponent();
            // Each read of a template property builds a new DataTemplate, so each layout gets its
            // own instance.
            BindableLayout.SetItemTemplate(TicketTypesLayout, TicketTypeTemplate);
            BindableLayout.SetItemTemplate(TicketCountLayout, TicketCountTemplate);

            // The donut view is made here rather than in XAML, so the page names the chart
            // package only from C#.
            var donutChartView = new ChartView();
            donutChartView.SetBinding(ChartView.ChartProperty, nameof(StatsEventViewModel.FirstDonutChart));
            DonutChartHolder.Content = donutChartView;

            // ToLower makes the check case-insensitive, so "Android" also matches; every other
            // platform is locked to portrait.
            if (!Device.RuntimePlatform.ToLower().Equals("android"))
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // The base result is discarded; returning true marks the press as handled, so
            // navigation is left to the command. BindingContext must be a StatsEventViewModel, or
            // the cast yields null and the call throws.
            base.OnBackButtonPressed();
            (BindingContext as StatsEventViewModel).BackButtonCommand.Execute(null);
            return true;
        }

        private DataTemplate TicketCountTemplate => new DataTemplate(() =>
        {
            var grid = new Grid();
            // Two auto-sized columns: Type goes in column 0 and Count in column 1.
            grid.SetValue(Grid.ColumnDefinitionsProperty,
                new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto"));

            void AddLabel(int column, string textPath)
            {
                var label = new Label { FontFamily = FindFontFamily("OpenSans") };
                Grid.SetColumn(label, column);
                label.SetBinding(Label.TextProperty, textPath);
                // Colour and size bind to TextColor and Fs17 on the item, so each item must expose
                // these as well as Type and Count.
                label.SetBinding(Label.TextColorProperty, "TextColor");
                label.SetBinding(Label.FontSizeProperty, "Fs17");
                grid.Children.Add(label);
            }

            AddLabel(0, "Type");
            AddLabel(1, "Count");

            return grid;
        });

        private DataTemplate TicketTypeTemplate => new DataTemplate(() =>
        {
            var ticketType = new TicketType();
            // Binding to "." gives each TicketType the whole item as its context.
            ticketType.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
            return ticketType;
        });

        private string FindFontFamily(string key)
        {
            // Page resources win over application ones; a missing key yields null. The font keys
            // hold OnPlatform<string>, which gives this platform's value.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value is OnPlatform<string> onPlatform ? (string)onPlatform : value as string;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value is OnPlatform<string> onPlatform ? (string)onPlatform : value as string;
            return null;
        }
    }
}
