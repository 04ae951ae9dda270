/*
 * Runs a given callback again and again at a fixed interval on a System.Timers.Timer; start and
 * stop can be called repeatedly.
 */
using System;
using System.Timers;

namespace EventCheckIn.Helpers
{
    public class TimerHelper
    {
        private System.Timers.Timer aTimer;
        private readonly Action _callback;
        private readonly TimeSpan _interval;

        public TimerHelper(Action callback, TimeSpan interval)
        {
            _callback = callback;
            _interval = interval;
        }

        public void StartTimer()
        {
            // Clearing any earlier timer first ensures that only one timer at a time calls the
            // callback.
            StopTimer();
            aTimer = new System.Timers.Timer();
            // The interval must be above zero, because the timer rejects zero or negative values.
            aTimer.Interval = _interval.TotalMilliseconds;
            aTimer.Elapsed += OnTimedEvent;
            aTimer.Enabled = true;
            aTimer.Start();
        }

        public void StopTimer()
        {
            aTimer?.Stop();

            if (aTimer != null)
            {
                aTimer.Elapsed -= OnTimedEvent;
            }

            aTimer?.Dispose();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so a callback that touches the UI must marshal itself.
        /// </summary>
        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            _callback?.Invoke();
        }
    }
}
