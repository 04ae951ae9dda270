/*
 * Shows a progress bar that fills as a cached image downloads, turning each progress event into a
 * whole percent and setting the bar on the main thread.
 */
using EventCheckIn.ViewModels.Components;
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Args;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EventCheckIn.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Event : ContentView
    {
        EventViewModel vm;

        public Event()
        {
            InitializeComponent();
            // BindingContext is read once here, so a context assigned later does not update vm.
            vm = (EventViewModel)BindingContext;
        }

        private void CachedImage_DownloadStarted(object sender, FFImageLoading.Forms.CachedImageEvents.DownloadStartedEventArgs e)
        {            
            
        }

        private void CachedImage_DownloadProgress(object sender, FFImageLoading.Forms.CachedImageEvents.DownloadProgressEventArgs e)
        {
            var args = (DownloadProgressEventArgs)e;

            // With no known length there is no percent to show.
            if (args.DownloadProgress.Total <= 0)
                return;

            // Truncates to a whole percent: Current 512 of Total 2048 gives 512 / 20.48 = 25, so
            // the bar shows 0.25.
            int percent = (int)((decimal)args.DownloadProgress.Current / ((decimal)args.DownloadProgress.Total / 100.0m));

            // The bar is updated on the main thread because this handler is not assumed to run on
            // the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                PB.Progress = percent/100f;
            });

        }
    }
}
