/*
 * Event states; Live is zero, so an unset StatusEventEnum field reads as Live.
 */
namespace EventCheckIn.Constants
{
    public enum StatusEventEnum
    {
        Live,
        Draft,
        Complete
    }
}
