/*
 * Answers the shared code's IAppVersionAndBuild requests from Android's package manager; the
 * assembly-level Dependency attribute registers the class with the Xamarin.Forms
 * DependencyService.
 */
using Android.App;
using EventCheckIn.Droid;
using EventCheckIn.Services.Interfaces;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(AppVersionAndBuild))]
namespace EventCheckIn.Droid
{
    /// <summary>
    /// The installed package's version name and version code.
    /// </summary>
    public class AppVersionAndBuild : IAppVersionAndBuild
    {
        public string GetVersionNumber() =>
            Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;

        /// <summary>
        /// Each call queries the package manager again, and nothing is cached.
        /// </summary>
        public string GetBuildNumber() =>
            Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionCode.ToString();
    }
}
