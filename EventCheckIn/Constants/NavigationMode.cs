/*
 * Four navigation modes; Normal comes first with no explicit value, so it is the default zero.
 */
namespace EventCheckIn.Constants
{
    public enum NavigationMode
    {
        Normal,
        Modal,
        RootPage,
        Custom
    }
}
