// Local stand-in, so the app runs without a device: Xamarin.Forms.Forms of Xamarin.Forms' Android
// platform assembly. Init sets up the headless Forms platform: platform services, device info,
// phone idiom, flags, system resources, the renderer registrar.
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Headless;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static IReadOnlyList<string> flags;

        public static bool IsInitialized { get; private set; }

        public static void SetFlags(params string[] flags)
        {
            // Set once per process: a second activity's OnCreate (a configuration change) may call it
            // again after Init.
            if (Forms.flags != null)
            {
                return;
            }

            if (IsInitialized)
            {
                throw new InvalidOperationException("SetFlags must be called before Init");
            }

            Forms.flags = new List<string>(flags).AsReadOnly();
        }

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Init(activity, bundle, null);
        }

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle, Assembly resourceAssembly)
        {
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            Device.SetFlags(flags ?? new List<string>().AsReadOnly());
            Ticker.SetDefault(null);
            DependencyService.Register<ISystemResourcesProvider, HeadlessResourcesProvider>();
            DependencyService.Register<IDeserializer, HeadlessDeserializer>();
            if (!IsInitialized)
            {
                Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute), typeof(ExportImageSourceHandlerAttribute), typeof(ExportFontAttribute) });
            }

            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportCellAttribute : HandlerAttribute
    {
        public ExportCellAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportImageSourceHandlerAttribute : HandlerAttribute
    {
        public ExportImageSourceHandlerAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
