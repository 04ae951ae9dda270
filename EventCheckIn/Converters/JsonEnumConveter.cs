using Newtonsoft.Json.Converters;

namespace EventCheckIn.Converters
{
    /// <summary>
    /// Writes an enum as its EnumMember value (for instance "UNKNOWN") and reads it back.
    /// </summary>
    public class JsonEnumConveter : StringEnumConverter
    {
    }
}
