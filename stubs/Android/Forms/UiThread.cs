// Local stand-in, so the app runs without a device: Android's main looper thread. One dedicated
// thread with its own SynchronizationContext drains posted work in order, so an await started on it
// resumes on it, as on a device.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Headless
{
    public static class UiThread
    {
        static readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        static readonly Thread thread;

        static UiThread()
        {
            Context = new UiSynchronizationContext();
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static SynchronizationContext Context { get; }

        public static bool IsCurrent => Thread.CurrentThread == thread;

        // Raised on the UI thread for an exception that escapes posted work (a device would crash);
        // without a handler it is written to stderr.
        public static event Action<Exception> UnhandledException;

        public static void Post(Action action)
        {
            Post(state => ((Action)state)(), action);
        }

        internal static void Post(SendOrPostCallback callback, object state)
        {
            queue.Add((callback, state));
        }

        // Runs the action on the UI thread and waits for it; inline when already there.
        public static void Invoke(Action action)
        {
            Invoke<object>(() =>
            {
                action();
                return null;
            });
        }

        public static T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
            {
                return func();
            }

            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        // Starts the async work on the UI thread; the task completes when the work does.
        public static Task InvokeAsync(Func<Task> func)
        {
            return InvokeAsync(async () =>
            {
                await func();
                return (object)null;
            });
        }

        public static Task<T> InvokeAsync<T>(Func<Task<T>> func)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(async () =>
            {
                try
                {
                    done.SetResult(await func());
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task;
        }

        // Blocks the calling (non-UI) thread until the async work on the UI thread is done.
        public static void Run(Func<Task> func)
        {
            CheckNotUi();
            InvokeAsync(func).GetAwaiter().GetResult();
        }

        static void CheckNotUi()
        {
            if (IsCurrent)
            {
                throw new InvalidOperationException("Blocking on the UI thread from the UI thread would deadlock.");
            }
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            foreach (var item in queue.GetConsumingEnumerable())
            {
                try
                {
                    item.callback(item.state);
                }
                catch (Exception ex)
                {
                    Report(ex);
                }
            }
        }

        static void Report(Exception ex)
        {
            Action<Exception> handler = UnhandledException;
            if (handler != null)
            {
                handler(ex);
            }
            else
            {
                Console.Error.WriteLine("Unhandled exception on the UI thread: " + ex);
            }
        }

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                UiThread.Post(d, state);
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                Invoke(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
