// Local stand-in for the NuGet package Xam.Plugin.DeviceOrientation (Plugin.DeviceOrientation,
// Plugin.DeviceOrientation.Abstractions). The app locks orientation only off Android; the
// stand-in does nothing with the lock.
using Plugin.DeviceOrientation.Abstractions;

namespace Plugin.DeviceOrientation.Abstractions
{
    public enum DeviceOrientations
    {
        Landscape,
        Portrait
    }

    public interface IDeviceOrientation
    {
        void LockOrientation(DeviceOrientations orientation);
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
        public void LockOrientation(DeviceOrientations orientation)
        {
        }
    }
}
