// Local stand-in for the NuGet package Xam.Plugin.DeviceOrientation (Plugin.DeviceOrientation,
// Plugin.DeviceOrientation.Abstractions). The app locks orientation only off Android; the
// stand-in keeps the requested lock and does nothing else.
using Plugin.DeviceOrientation.Abstractions;

namespace Plugin.DeviceOrientation.Abstractions
{
    public enum DeviceOrientations
    {
        Undefined,
        Landscape,
        Portrait,
        LandscapeFlipped,
        PortraitFlipped
    }

    public interface IDeviceOrientation
    {
        DeviceOrientations CurrentOrientation { get; }

        void LockOrientation(DeviceOrientations orientation);

        void UnlockOrientation();
    }
}

namespace Plugin.DeviceOrientation
{
    public static class CrossDeviceOrientation
    {
        public static IDeviceOrientation Current { get; set; } = new DeviceOrientationImplementation();
    }

    public class DeviceOrientationImplementation : IDeviceOrientation
    {
        public DeviceOrientations CurrentOrientation { get; private set; } = DeviceOrientations.Portrait;

        public DeviceOrientations? LockedOrientation { get; private set; }

        public void LockOrientation(DeviceOrientations orientation)
        {
            LockedOrientation = orientation;
            CurrentOrientation = orientation;
        }

        public void UnlockOrientation()
        {
            LockedOrientation = null;
        }
    }
}
