/*
 * Carries a connection state and a network type, serialized under "connection" and "network_type"
 * through a custom enum converter.
 */
using EventCheckIn.Converters;
using Newtonsoft.Json;

namespace EventCheckIn.Helpers
{
    public class ConnectionStateData
    {
        [JsonProperty(PropertyName = "connection")]
        [JsonConverter(typeof(JsonEnumConveter))]
        public ConnectionState Connection { get; set; }

        [JsonProperty(PropertyName = "network_type")]
        [JsonConverter(typeof(JsonEnumConveter))]
        public NetworkType NetType { get; set; }
    }
}
