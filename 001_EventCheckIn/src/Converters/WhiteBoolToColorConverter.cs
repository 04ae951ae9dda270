using System;
using System.Globalization;
using Xamarin.Forms;

namespace EventCheckIn.Converters
{
    /// <summary>
    /// True gives the colour passed as parameter, false gives White.
    /// </summary>
    public class WhiteBoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? (Color)parameter : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
