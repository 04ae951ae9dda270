/*
 * Carries an email and password under the JSON keys email and cleartextPassword, plus an error
 * message field.
 */
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels
{
    public class RequestUserDto
    {
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "cleartextPassword")]
        public string CleartextPassword { get; set; }
    }
}
