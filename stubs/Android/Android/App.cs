// Local stand-in, so the app runs without a device: Android.App (Activity, Application,
// ActivityAttribute) and AndroidX AppCompatActivity of Mono.Android/AndroidX. The launcher plays the
// system's part through the Perform* calls, on the stand-in's UI thread.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms.Platform.Headless;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string RoundIcon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
    }

    public class Application : ContextWrapper
    {
        static Application current;

        // The process's application context, there before any activity.
        public static Context Context
        {
            get
            {
                // On a device the runtime supplies this context; here the first read creates a
                // bare Application, never the app's own subclass.
                if (current == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref current, new Application(), null);
                }

                return current;
            }
        }
    }

    public class Activity : ContextWrapper
    {
        readonly ViewGroup content;

        public Activity()
        {
            content = new ViewGroup(this);
        }

        /// <summary>
        /// Android's version also takes layout parameters; this stub takes only the view and adds
        /// it to a group it owns.
        /// </summary>
        public void AddContentView(View view)
        {
            content.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return content.FindViewById<T>(id);
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>
        /// Android throws SuperNotCalledException when an override skips base.OnCreate; this empty
        /// stub never checks.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        // The system's side of the lifecycle (what ActivityThread does on a device); main thread only.
        public void PerformCreate(Bundle savedInstanceState)
        {
            CheckThread();
            OnCreate(savedInstanceState);
        }

        public void PerformStart()
        {
            CheckThread();
            OnStart();
        }

        public void PerformResume()
        {
            CheckThread();
            OnResume();
        }

        static void CheckThread()
        {
            if (!UiThread.IsCurrent)
            {
                throw new InvalidOperationException("Activity lifecycle calls must run on the main thread (UiThread.Invoke).");
            }
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
        }
    }
}
