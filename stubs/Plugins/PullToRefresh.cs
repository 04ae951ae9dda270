// Local stand-in for the NuGet package Refractored.XamForms.PullToRefresh (namespace
// Refractored.XamForms.PullToRefresh; the Android renderer's Init is in stubs/Android).
// The app only derives from the layout (CustomPullToRefresh) and shows none, so it adds nothing
// to ContentView.
using Xamarin.Forms;

namespace Refractored.XamForms.PullToRefresh
{
    public class PullToRefreshLayout : ContentView
    {
    }
}
