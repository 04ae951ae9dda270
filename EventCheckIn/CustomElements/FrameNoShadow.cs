/*
 * Frame that defaults to a white background and no shadow, which callers may still override.
 */
using Xamarin.Forms;

namespace EventCheckIn.CustomElements
{
    public class FrameNoShadow : Frame
    {
        public FrameNoShadow()
        {
            BackgroundColor = Color.White;
            HasShadow = false;
        }
    }
}
