using Xamarin.Forms;

namespace EventCheckIn.Converters
{
    /// <summary>
    /// True gives the colour passed as parameter, false gives White.
    /// </summary>
    public class WhiteBoolToColorConverter : BoolToColorConverter
    {
        protected override Color FalseColor => Color.White;
    }
}
