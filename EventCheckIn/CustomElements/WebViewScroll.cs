using Xamarin.Forms;

namespace EventCheckIn.CustomElements
{
    /// <summary>
    /// A WebView whose scrolling is left to the platform renderer.
    /// </summary>
    public class WebViewScroll : WebView
    {
    }
}
