/*
 * Flips a bound boolean for display, so a true source value shows as false and a false one as
 * true.
 */
using Xamarin.Forms;
using System;
namespace EventCheckIn.Converters
{
    class InverseBoolConterter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-bool value throws on this cast.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
