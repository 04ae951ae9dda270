// Local stand-in for the NuGet package Xam.Plugins.Vibrate (Plugin.Vibrate, Plugin.Vibrate.Abstractions).
// The stand-in device has a vibrator; each vibration is counted and announced, nothing else happens.
using System;
using System.Threading;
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
        private int _count;

        // Raised with the duration of each vibration (500 ms when none is given).
        public static event EventHandler<TimeSpan> Vibrated;

        public bool CanVibrate
        {
            get { return true; }
        }

        public int Count
        {
            get { return Volatile.Read(ref _count); }
        }

        public void Vibration(TimeSpan? duration = null)
        {
            var length = duration ?? TimeSpan.FromMilliseconds(500);
            if (length < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(duration));
            }
            Interlocked.Increment(ref _count);
            Vibrated?.Invoke(this, length);
        }
    }
}
