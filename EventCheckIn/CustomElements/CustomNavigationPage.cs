/*
 * Empty class with no base type; its constructor does nothing.
 */
namespace EventCheckIn.CustomElements
{
    public class CustomNavigationPage
    {
        public CustomNavigationPage()
        {
        }
    }
}
