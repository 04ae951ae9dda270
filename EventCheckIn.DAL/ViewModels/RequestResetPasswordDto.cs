/*
 * Carries a password-reset request in camelCase JSON: the account email, a reroute URL and a
 * locale, plus an error message field.
 */
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels
{
    public class RequestResetPasswordDto
    {
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "rerouteUrl")]
        public string RerouteUrl { get; set; }

        [JsonProperty(PropertyName = "locale")]
        public string Locale { get; set; }
    }
}
