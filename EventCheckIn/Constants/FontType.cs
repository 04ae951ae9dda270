/*
 * Three font styles with no explicit values, so Solid is zero and the default.
 */
namespace EventCheckIn.Constants
{
    public enum FontType
    {
        Solid,
        Brand,
        Regular
    }
}
