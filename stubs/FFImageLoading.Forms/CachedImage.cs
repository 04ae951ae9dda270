// Local stand-in for the NuGet package Xamarin.FFImageLoading.Forms (FFImageLoading.Forms.CachedImage).
// Once the view is in a visual tree (as a renderer would start it) it really loads its Source:
// a URI (the only source the app sets) is downloaded with HttpClient, with RetryCount retries
// RetryDelay ms apart, progress events off the UI thread, and an in-memory cache; then exactly one of
// SuccessCommand / ErrorCommand runs, on the UI thread.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public static class CachedImageEvents
    {
        public class DownloadStartedEventArgs : EventArgs
        {
        }

        public class DownloadProgressEventArgs : FFImageLoading.Args.DownloadProgressEventArgs
        {
            public DownloadProgressEventArgs(DownloadProgress progress) : base(progress)
            {
            }
        }
    }

    public class CachedImage : View
    {
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private static readonly ConcurrentDictionary<string, byte[]> Cache = new ConcurrentDictionary<string, byte[]>();
        private int _loadVersion;

        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource),
            typeof(CachedImage), null, propertyChanged: (b, o, n) => ((CachedImage)b).ScheduleLoad());

        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);

        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty RetryCountProperty =
            BindableProperty.Create(nameof(RetryCount), typeof(int), typeof(CachedImage), 3);

        public static readonly BindableProperty RetryDelayProperty =
            BindableProperty.Create(nameof(RetryDelay), typeof(int), typeof(CachedImage), 250);

        public static readonly BindableProperty SuccessCommandProperty =
            BindableProperty.Create(nameof(SuccessCommand), typeof(ICommand), typeof(CachedImage), null);

        public static readonly BindableProperty ErrorCommandProperty =
            BindableProperty.Create(nameof(ErrorCommand), typeof(ICommand), typeof(CachedImage), null);

        public event EventHandler<CachedImageEvents.DownloadProgressEventArgs> DownloadProgress;

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Aspect, ErrorPlaceholder and DownsampleToViewSize are only stored here. This view shows
        /// nothing, unlike the library's view, which displays the image using them.
        /// </summary>
        public Aspect Aspect
        {
            get { return (Aspect)GetValue(AspectProperty); }
            set { SetValue(AspectProperty, value); }
        }

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ErrorPlaceholder
        {
            get { return (ImageSource)GetValue(ErrorPlaceholderProperty); }
            set { SetValue(ErrorPlaceholderProperty, value); }
        }

        public bool DownsampleToViewSize
        {
            get { return (bool)GetValue(DownsampleToViewSizeProperty); }
            set { SetValue(DownsampleToViewSizeProperty, value); }
        }

        public int RetryCount
        {
            get { return (int)GetValue(RetryCountProperty); }
            set { SetValue(RetryCountProperty, value); }
        }

        // Milliseconds between two attempts.
        public int RetryDelay
        {
            get { return (int)GetValue(RetryDelayProperty); }
            set { SetValue(RetryDelayProperty, value); }
        }

        public ICommand SuccessCommand
        {
            get { return (ICommand)GetValue(SuccessCommandProperty); }
            set { SetValue(SuccessCommandProperty, value); }
        }

        public ICommand ErrorCommand
        {
            get { return (ICommand)GetValue(ErrorCommandProperty); }
            set { SetValue(ErrorCommandProperty, value); }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            ScheduleLoad();
        }

        // Posted to the UI thread so that every binding set with the Source (the commands) is in place.
        private void ScheduleLoad()
        {
            int version = Interlocked.Increment(ref _loadVersion);
            if (Parent == null || Source == null)
            {
                return;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                var source = Source;
                if (version == Volatile.Read(ref _loadVersion) && Parent != null && source != null)
                {
                    int retries = Math.Max(0, RetryCount);
                    int delay = Math.Max(0, RetryDelay);
                    Task.Run(() => LoadAsync(source, version, retries, delay));
                }
            });
        }

        private async Task LoadAsync(ImageSource source, int version, int retries, int delay)
        {
            Exception error = null;
            try
            {
                // Only a UriImageSource loads here, and any other source ends in ErrorCommand. The
                // library also loads files, resources and streams.
                var uri = ((UriImageSource)source).Uri;
                if (!Cache.ContainsKey(uri.AbsoluteUri))
                {
                    Cache[uri.AbsoluteUri] = await DownloadWithRetries(uri, retries, delay);
                }
            }
            catch (Exception e)
            {
                error = e;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // A newer Source replaced this one while it loaded: this load reports nothing.
                if (version != Volatile.Read(ref _loadVersion))
                {
                    return;
                }
                Run(error == null ? SuccessCommand : ErrorCommand);
            });
        }

        private async Task<byte[]> DownloadWithRetries(Uri uri, int retries, int delay)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return await Download(uri);
                }
                catch (Exception) when (attempt < retries)
                {
                    await Task.Delay(delay);
                }
            }
        }

        private async Task<byte[]> Download(Uri uri)
        {
            using (var response = await Http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead))
            {
                response.EnsureSuccessStatusCode();
                long total = response.Content.Headers.ContentLength ?? -1;
                using (var input = await response.Content.ReadAsStreamAsync())
                using (var output = new MemoryStream())
                {
                    var buffer = new byte[16 * 1024];
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        // Progress is only known when the server gives the length.
                        if (total > 0)
                        {
                            var progress = new DownloadProgress((int)output.Length, (int)total);
                            DownloadProgress?.Invoke(this, new CachedImageEvents.DownloadProgressEventArgs(progress));
                        }
                    }
                    if (output.Length == 0)
                    {
                        throw new InvalidDataException("Empty image from " + uri);
                    }
                    return output.ToArray();
                }
            }
        }

        /// <summary>
        /// The command parameter is always null here, while the library passes its SuccessEventArgs
        /// or ErrorEventArgs.
        /// </summary>
        private static void Run(ICommand command)
        {
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
