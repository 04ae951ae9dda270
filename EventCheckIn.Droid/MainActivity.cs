/*
 * Runs as the Android launcher activity that hosts the Xamarin.Forms app. It is locked to portrait
 * and handles orientation and screen-size changes itself instead of being recreated. OnCreate
 * first subscribes to MessagingCenter messages, which shared Forms code uses to reload the
 * toolbar, clear the tracked toolbar, or pass in the page whose back action replaces the toolbar's
 * home button. It then starts the plugins and Forms before loading App. Permission results go to
 * Xamarin.Essentials and, when they include the camera, to the ZXing permissions handler.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using Android.Views;
using EventCheckIn.CustomElements;
using Plugin.CurrentActivity;
using Rg.Plugins.Popup;
using ZXing.Net.Mobile.Android;
using ZXing.Net.Mobile.Forms.Android;
using FormsApp = Xamarin.Forms.Forms;
using FFImageLoading.Forms.Platform;
using Refractored.XamForms.PullToRefresh.Droid;
using ActionBar = AndroidX.AppCompat.App.ActionBar;
using AndroidPlatform = Xamarin.Essentials.Platform;
using Application = Android.App.Application;
using MessagingCenter = Xamarin.Forms.MessagingCenter;
using Object = Java.Lang.Object;

namespace EventCheckIn.Droid
{
    [Activity(Label = "CalviTo", 
        Icon = "@drawable/icon", 
        RoundIcon = "@mipmap/circle_Ico",
        Theme = "@style/MainTheme", 
        MainLauncher = true, 
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Set by the "GetPage" message and kept until another page arrives. When its
        /// CustomBackButtonAction is set, that action takes over the toolbar home button.
        /// </summary>
        private OverrideBackButtonPage overrideBackButtonPage;
        /// <summary>
        /// When this is non-null, ReloadToolbar leaves the action bar alone. DeleteCurrentTool
        /// resets it to null.
        /// </summary>
        private Toolbar currentTool;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // These are set before base.OnCreate so the Forms activity builds its tab bar and
            // toolbar from these layouts.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            // This activity is the subscriber. A "ReloadToolbar" message whose payload is false is
            // ignored.
            MessagingCenter.Subscribe<object, bool>(this, "ReloadToolbar", (sender, reload) =>
            {
                if (reload)
                {
                    ReloadToolbar();
                }
            });
            MessagingCenter.Subscribe<object>(this, "DeleteCurrentTool", (sender) =>
            {
                DeleteCurrentTool();
            });
            MessagingCenter.Subscribe<object, OverrideBackButtonPage>(this, "GetPage", (sender, page) =>
            {
                overrideBackButtonPage = page;
            });

            PullToRefreshLayoutRenderer.Init();
            // Forms flags must be set before Forms.Init, which runs a few lines below.
            FormsApp.SetFlags("SwipeView_Experimental");

            Popup.Init(this);
            // Registers this activity so plugins that need the current activity can reach it.
            CrossCurrentActivity.Current.Activity = this;
            AndroidPlatform.Init(this, savedInstanceState);
            FormsApp.Init(this, savedInstanceState);
            Platform.Init();
            CachedImageRenderer.Init(true);
            // The App is loaded last, after every renderer and plugin has been set up.
            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Android returns empty result arrays when a permission request is interrupted, so
            // nothing is forwarded in that case.
            if (grantResults.Length == 0)
            {
                return;
            }
            
            AndroidPlatform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            
            // The scanner is told about every camera result, granted or denied, so its pending
            // request completes either way.
            for (int i = 0; i < permissions.Length; i++)
            {
                if (permissions[i].Equals(Android.Manifest.Permission.Camera))
                {
                    PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                }
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private void ReloadToolbar()
        {
            // The toolbar view comes from the Toolbar layout set in OnCreate. It becomes the
            // support action bar only if no toolbar is being tracked.
            if (currentTool == null)
            {
                var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                if (toolbar != null)
                {
                    SetSupportActionBar(toolbar);
                }
            }
        }

        private void DeleteCurrentTool()
        {
            currentTool = null;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // This ID is the toolbar's home (up) button.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                if (overrideBackButtonPage?.CustomBackButtonAction != null)
                {
                    overrideBackButtonPage?.CustomBackButtonAction.Invoke();
                    // Returning false without calling base means Forms' default back navigation
                    // does not run after the custom action.
                    return false;
                }
                else
                {
                   return base.OnOptionsItemSelected(item);
                }
            }

            // Every other menu item gets the default handling.
            return base.OnOptionsItemSelected(item);
        }
    }
}
