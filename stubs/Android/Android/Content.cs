// Local stand-in, so the app runs without a device: Android.Content (Context, AssetManager) and
// Android.Content.PM enums of Mono.Android.
using System;
using System.IO;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        // The packaged assets: the app's Assets folder copied beside the program.
        public virtual Android.Content.Res.AssetManager Assets => Android.Content.Res.AssetManager.Instance;

        public virtual string PackageName => Android.Content.PM.PackageManager.Installed.PackageName;

        public virtual Android.Content.PM.PackageManager PackageManager => Android.Content.PM.PackageManager.Instance;

        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.Instance;
    }

    public class ContextWrapper : Context
    {
    }
}

namespace Android.Content.Res
{
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        // Where the stand-in reads assets from; a device reads them from the APK.
        public static string RootDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");

        public Stream Open(string fileName)
        {
            string path = Path.Combine(RootDirectory, fileName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(fileName, path);
            }

            return File.OpenRead(path);
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}
