// Local stand-in for the NuGet package Rg.Plugins.Popup (Rg.Plugins.Popup.Extensions): INavigation
// shortcuts to PopupNavigation.Instance. The app only imports this namespace.
namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
    }
}
