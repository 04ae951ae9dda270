using System;
using System.Globalization;
using Xamarin.Forms;

namespace EventCheckIn.Converters
{
    /// <summary>
    /// True gives the colour passed as parameter, false gives FalseColor, Transparent here.
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? (Color)parameter : FalseColor;
        }

        protected virtual Color FalseColor => Color.Transparent;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
