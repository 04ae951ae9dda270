// Local stand-in, so the app runs without a device: the installed package as Android reports it
// (PackageManager/PackageInfo from the head's AndroidManifest.xml copied beside the program) and the
// display metrics of the stand-in phone (1080 x 1920 at 420 dpi, as Device.Info reports).
using System;
using System.IO;
using System.Xml.Linq;

namespace Android.Content.PM
{
    public sealed class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }

        public string VersionName { get; internal set; }

        public int VersionCode { get; internal set; }
    }

    public sealed class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
        static PackageInfo installed;

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            PackageInfo info = Installed;
            if (packageName != info.PackageName)
            {
                throw new InvalidOperationException("NameNotFoundException: " + packageName);
            }

            return info;
        }

        // Read from AndroidManifest.xml (or Properties/AndroidManifest.xml) in the program's folder.
        internal static PackageInfo Installed
        {
            get
            {
                if (installed == null)
                {
                    var info = new PackageInfo { PackageName = "com.standin.app", VersionName = "1.0", VersionCode = 1 };
                    foreach (string path in new[] { "AndroidManifest.xml", Path.Combine("Properties", "AndroidManifest.xml") })
                    {
                        string full = Path.Combine(AppContext.BaseDirectory, path);
                        if (File.Exists(full))
                        {
                            XElement manifest = XDocument.Load(full).Root;
                            XNamespace android = "http://schemas.android.com/apk/res/android";
                            info.PackageName = (string)manifest.Attribute("package") ?? info.PackageName;
                            info.VersionName = (string)manifest.Attribute(android + "versionName") ?? info.VersionName;
                            info.VersionCode = (int?)manifest.Attribute(android + "versionCode") ?? info.VersionCode;
                            break;
                        }
                    }

                    installed = info;
                }

                return installed;
            }
        }
    }
}

namespace Android.Content.Res
{
    public sealed class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Util
{
    public enum DisplayMetricsDensity
    {
        D420 = 420
    }

    public sealed class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;

        public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.D420;
    }
}
