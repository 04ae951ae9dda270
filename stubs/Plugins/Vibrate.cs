// Local stand-in for the NuGet package Xam.Plugins.Vibrate (Plugin.Vibrate, Plugin.Vibrate.Abstractions).
// The stand-in device has a vibrator; a vibration does nothing beyond checking its duration.
using System;
using Plugin.Vibrate.Abstractions;

namespace Plugin.Vibrate.Abstractions
{
    public interface IVibrate
    {
        bool CanVibrate { get; }

        void Vibration(TimeSpan? duration = null);
    }
}

namespace Plugin.Vibrate
{
    public static class CrossVibrate
    {
        public static IVibrate Current { get; set; } = new VibrateImplementation();
    }

    public class VibrateImplementation : IVibrate
    {
        public bool CanVibrate
        {
            get { return true; }
        }

        public void Vibration(TimeSpan? duration = null)
        {
            var length = duration ?? TimeSpan.FromMilliseconds(500);
            if (length < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(duration));
            }
        }
    }
}
