/*
 * Network kinds; None is written as UNKNOWN through its EnumMember value, while the other two keep
 * their own names.
 */
using System.Runtime.Serialization;

namespace EventCheckIn.Helpers
{
    public enum NetworkType
    {
        [EnumMember(Value = "UNKNOWN")]
        None,

        [EnumMember(Value = "WIFI")]
        Wifi,

        [EnumMember(Value = "CELLULAR")]
        Cellular
    }
}
