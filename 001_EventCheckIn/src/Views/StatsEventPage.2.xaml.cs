using EventCheckIn.Components;
using EventCheckIn.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Views
{
    public partial class StatsEventPage : ContentPage
    {
        /// <summary>
        /// Each access builds a new template, so every read hands out a separate instance.
        /// </summary>
        private DataTemplate TicketCountTemplate => new DataTemplate(() =>
        {
            var grid = new Grid();
            grid.SetValue(Grid.ColumnDefinitionsProperty,
                new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto"));

            var typeLabel = new Label();
            Grid.SetColumn(typeLabel, 0);
            typeLabel.SetBinding(Label.TextProperty, "Type");
            // Both labels take the item's colour and size bindings, so a row stays uniform.
            typeLabel.SetBinding(Label.TextColorProperty, "TextColor");
            typeLabel.SetBinding(Label.FontSizeProperty, "Fs17");
            typeLabel.FontFamily = FindFontFamily("OpenSans");
            grid.Children.Add(typeLabel);

            var countLabel = new Label();
            Grid.SetColumn(countLabel, 1);
            countLabel.SetBinding(Label.TextProperty, "Count");
            countLabel.SetBinding(Label.TextColorProperty, "TextColor");
            countLabel.SetBinding(Label.FontSizeProperty, "Fs17");
            countLabel.FontFamily = FindFontFamily("OpenSans");
            grid.Children.Add(countLabel);

            return grid;
        });

        private DataTemplate TicketTypeTemplate => new DataTemplate(() =>
        {
            var ticketType = new TicketType();
            // Binding to "." hands the whole list item on as the view's own context.
            ticketType.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
            return ticketType;
        });

        private string FindFontFamily(string key)
        {
            // Page resources win over application ones; a missing key or a non-string value yields
            // null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as string;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as string;
            return null;
        }
    }

}
