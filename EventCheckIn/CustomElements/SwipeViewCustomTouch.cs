using Xamarin.Forms;

namespace EventCheckIn.CustomElements
{
    /// <summary>
    /// A SwipeView whose touch handling is left to the platform renderer.
    /// </summary>
    public class SwipeViewCustomTouch : SwipeView
    {
    }
}
