// Local stand-in, so the app runs without a device: the Android-side init calls of the plugins
// MainActivity makes (Rg.Plugins.Popup, Plugin.CurrentActivity, ZXing.Net.Mobile, FFImageLoading,
// Refractored PullToRefresh). No renderer exists headless, so the inits do nothing.
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(Context context)
        {
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    public sealed class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; set; }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static void Init()
        {
        }
    }
}

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        // Stand-in addition: raised for each result forwarded to the scanner.
        public static event Action<int, string[], Permission[]> ResultForwarded;

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            ResultForwarded?.Invoke(requestCode, permissions, grantResults);
        }
    }
}

namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}

namespace Refractored.XamForms.PullToRefresh.Droid
{
    public class PullToRefreshLayoutRenderer
    {
        public static void Init()
        {
        }
    }
}
