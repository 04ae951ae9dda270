// Local stand-in, so the app runs without a device: Android.App (Activity, Application,
// ActivityAttribute) and AndroidX AppCompatActivity of Mono.Android/AndroidX. The launcher plays the
// system's part through the Perform* calls, on the stand-in's UI thread.
using System;
using System.Reflection;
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
        bool stopped;

        public Activity()
        {
            content = new ViewGroup(this);
            // The system applies the manifest entry that [Activity] generates.
            ActivityAttribute attribute = GetType().GetCustomAttribute<ActivityAttribute>(true);
            RequestedOrientation = attribute?.ScreenOrientation ?? ScreenOrientation.Unspecified;
            Title = attribute?.Label;
        }

        public ScreenOrientation RequestedOrientation { get; set; }

        public string Title { get; set; }

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed { get; private set; }

        public void SetContentView(View view)
        {
            content.RemoveAllViews();
            if (view != null)
            {
                content.AddView(view);
            }
        }

        public void SetContentView(int layoutResId)
        {
            SetContentView(LayoutInflater.Inflate(this, layoutResId));
        }

        public void AddContentView(View view)
        {
            content.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return content.FindViewById<T>(id);
        }

        public void RunOnUiThread(Action action)
        {
            if (UiThread.IsCurrent)
            {
                action();
            }
            else
            {
                UiThread.Post(action);
            }
        }

        public virtual void Finish()
        {
            IsFinishing = true;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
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
            if (stopped)
            {
                stopped = false;
                OnRestart();
            }

            OnStart();
        }

        public void PerformResume()
        {
            CheckThread();
            OnResume();
        }

        public void PerformPause()
        {
            CheckThread();
            OnPause();
        }

        public void PerformStop()
        {
            CheckThread();
            stopped = true;
            OnStop();
        }

        public void PerformDestroy()
        {
            CheckThread();
            IsDestroyed = true;
            OnDestroy();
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
