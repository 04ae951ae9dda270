/*
 * Entry subclass that changes nothing in its own code.
 */
using Xamarin.Forms;

namespace EventCheckIn.CustomElements
{
    public class EntryWithoutLine : Entry
    {
        public EntryWithoutLine()
        {
        }
    }
}
