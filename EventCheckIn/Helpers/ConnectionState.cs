/*
 * Connection quality levels; the EnumMember attributes give the capitalised text that a serializer
 * honouring them reads or writes.
 */
using System.Runtime.Serialization;

namespace EventCheckIn.Helpers
{
    public enum ConnectionState
    {
        [EnumMember(Value = "OFFLINE")]
        Offline,

        [EnumMember(Value = "FAILED")]
        Failed,

        [EnumMember(Value = "BAD")]
        Bad,

        [EnumMember(Value = "GOOD")]
        Good
    }
}
