// Local stand-in, so the app runs without a device: Xamarin.Essentials Platform, the Android-only
// entry points the head calls (Init, OnRequestPermissionsResult).
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }

        // A device completes the pending Permissions.RequestAsync calls; none are made here.
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
