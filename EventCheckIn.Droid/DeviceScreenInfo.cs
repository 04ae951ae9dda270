using Android.App;
using EventCheckIn.Droid;
using EventCheckIn.Interfaces;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(DeviceScreenInfo))]
[assembly: Dependency(typeof(AndroidDbPath))]
namespace EventCheckIn.Droid
{
    /// <summary>
    /// The screen's density bucket and size in pixels, from the display metrics.
    /// </summary>
    public class DeviceScreenInfo : IDeviceScreenInfo
    {
        public int GetDPI() => (int)Application.Context.Resources.DisplayMetrics.DensityDpi;

        public int GetHeight() => Application.Context.Resources.DisplayMetrics.HeightPixels;

        public int GetWidth() => Application.Context.Resources.DisplayMetrics.WidthPixels;
    }
}
