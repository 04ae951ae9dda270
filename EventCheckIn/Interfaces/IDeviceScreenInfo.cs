/*
 * Reports screen DPI, height and width as integers; the implementation decides the units.
 */
namespace EventCheckIn.Interfaces
{
    public interface IDeviceScreenInfo
    {
        int GetDPI();
        int GetHeight();
        int GetWidth();
    }
}
