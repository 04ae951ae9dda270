/*
 * Carries an auth key, an auth token and a request source under camelCase JSON keys, with no other
 * fields.
 */
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels
{
    public class ValidateAuthDto
    {
        [JsonProperty(PropertyName = "authKey")]
        public string AuthKey { get; set; }

        [JsonProperty(PropertyName = "authToken")]
        public string AuthToken { get; set; }

        [JsonProperty(PropertyName = "requestSource")]
        public string RequestSource { get; set; }
    }
}
