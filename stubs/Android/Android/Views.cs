// Local stand-in, so the app runs without a device: Android.Views (View, ViewGroup, IMenuItem,
// LayoutInflater, which inflates the head's layout XML) and the AndroidX widgets/app types MainActivity names (Toolbar, ActionBar).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
        }

        public int Id { get; set; }

        public virtual View FindViewById(int id)
        {
            return Id == id ? this : null;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewById(id) as T;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public void AddView(View child) => children.Add(child);

        public override View FindViewById(int id)
        {
            View found = base.FindViewById(id);
            for (int i = 0; found == null && i < children.Count; i++)
            {
                found = children[i].FindViewById(id);
            }

            return found;
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    // The stand-in's menu item (the platform's own implementation is internal): what a tap on a
    // toolbar item delivers to OnOptionsItemSelected.
    public sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int itemId)
        {
            ItemId = itemId;
        }

        public int ItemId { get; }
    }

    // Layout resources: res/layout/NAME.xml from the program's folder (Resources/layout, as the head
    // ships it), NAME and the ids being the app's Resource constants.
    public static class LayoutInflater
    {
        public static View Inflate(Context context, int layoutResId)
        {
            string name = ResourceName(context, "Layout", layoutResId);
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "layout");
            string file = name == null || !Directory.Exists(dir) ? null
                : Directory.GetFiles(dir, "*.xml").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            return file == null ? null : Build(context, XDocument.Load(file).Root);
        }

        static View Build(Context context, XElement element)
        {
            View view = element.Name.LocalName.EndsWith("Toolbar", StringComparison.Ordinal) ? new AndroidX.AppCompat.Widget.Toolbar(context)
                : element.HasElements ? new ViewGroup(context) : new View(context);
            string id = (string)element.Attribute(XName.Get("id", "http://schemas.android.com/apk/res/android"));
            if (id != null && id.Contains("id/"))
            {
                view.Id = ResourceId(context, "Id", id.Substring(id.IndexOf("id/", StringComparison.Ordinal) + 3)) ?? 0;
            }

            foreach (XElement child in element.Elements())
            {
                ((ViewGroup)view).AddView(Build(context, child));
            }

            return view;
        }

        static IEnumerable<FieldInfo> Fields(Context context, string kind)
        {
            return new[] { context.GetType().Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies())
                .SelectMany(Types)
                .Where(t => t.FullName.EndsWith(".Resource+" + kind, StringComparison.Ordinal))
                .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
                .Where(f => f.FieldType == typeof(int));
        }

        static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.IsDynamic ? Type.EmptyTypes : assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        static string ResourceName(Context context, string kind, int id)
        {
            return Fields(context, kind).FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;
        }

        static int? ResourceId(Context context, string kind, string name)
        {
            return (int?)Fields(context, kind).FirstOrDefault(f => f.Name == name)?.GetValue(null);
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
        }
    }
}

namespace AndroidX.Core.Content
{
    // MainActivity imports this namespace but calls nothing in it; the type keeps the namespace there.
    public static class ContextCompat
    {
    }
}
