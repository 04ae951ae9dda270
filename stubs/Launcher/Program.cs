// Stand-in for the Android system launching the app: on the UI thread it creates MainActivity and
// runs OnCreate, OnStart and OnResume, then prints each page and popup shown until stopped.
using System;
using System.IO;
using System.Threading;
using EventCheckIn.Droid;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Headless;

Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Documents"));

HeadlessForms.PageAppeared += page => Console.WriteLine($"page: {page.GetType().Name}");
UiThread.UnhandledException += e => Console.WriteLine($"error: {e}");

UiThread.Invoke(() =>
{
    var activity = new MainActivity();
    activity.PerformCreate(null);
    PopupNavigation.Instance.Pushed += (sender, e) => Console.WriteLine($"popup: {e.Page.GetType().Name}");
    activity.PerformStart();
    activity.PerformResume();
});

Thread.Sleep(Timeout.Infinite);
