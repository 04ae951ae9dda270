/*
 * Records one waiver signing for a registrant in camelCase JSON: the waiver and its version,
 * whether it was signed, when, and during which step. The ids and date are nullable, so a missing
 * value stays null instead of becoming zero, while WaiverSigned defaults to false.
 */
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels.Attendees.Registrant
{
    public class SignedWaiversDto
    {
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "registrantId")]
        public long? RegistrantId { get; set; }

        [JsonProperty(PropertyName = "waiverId")]
        public long? WaiverId { get; set; }

        [JsonProperty(PropertyName = "waiverVersionId")]
        public long? WaiverVersionId { get; set; }

        [JsonProperty(PropertyName = "waiverSigned")]
        public bool WaiverSigned { get; set; }

        [JsonProperty(PropertyName = "dateSigned")]
        public long? DateSigned { get; set; }

        [JsonProperty(PropertyName = "signedDuring")]
        public string SignedDuring { get; set; }
    }
}
