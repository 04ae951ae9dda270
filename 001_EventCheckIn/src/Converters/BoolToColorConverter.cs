using System;
using System.Globalization;
using Xamarin.Forms;

namespace EventCheckIn.Converters
{
    /// <summary>
    /// True gives the colour passed as parameter, false gives Transparent.
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? (Color)parameter : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
