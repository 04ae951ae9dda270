using System.Collections.Generic;
using EventCheckIn.DAL.ViewModels.Attendees.Registrant;
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels.CheckIns
{
    /// <summary>
    /// One check-in or check-out sent to the service, with optional selfie, signature and waivers.
    /// </summary>
    public class CheckInRequest
    {
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "uuid")]
        public string Uuid { get; set; }

        /// <summary>
        /// Nullable, so a check-in can name the attendee by Uuid alone.
        /// </summary>
        [JsonProperty(PropertyName = "registrantId")]
        public long? RegistrantId { get; set; }

        // Discrimination bib number to check in even with multiple registrants of the same personal.
        [JsonProperty(PropertyName = "bibNumber")]
        public string BibNumber { get; set; }

        /// <summary>
        /// Selfie can come as an existing URL or as Base64 image data; the Base64 form makes the
        /// payload much larger.
        /// </summary>
        [JsonProperty(PropertyName = "selfieImageUrl")]
        public string SelfieImageUrl { get; set; }

        // Binary image submitted from phone App during check-in also.
        [JsonProperty(PropertyName = "selfieImageBase64")]
        public string SelfieImageBase64 { get; set; }

        [JsonProperty(PropertyName = "checkinStatus")]
        public string CheckinStatus { get; set; }

        /// <summary>
        /// Check-in and check-out times are nullable long timestamps; null means not yet happened.
        /// </summary>
        [JsonProperty(PropertyName = "checkinDate")]
        public long? CheckinDate { get; set; }

        [JsonProperty(PropertyName = "checkoutDate")]
        public long? CheckoutDate { get; set; }

        [JsonProperty(PropertyName = "signatureImageUrl")]
        public string SignatureImageUrl { get; set; }

        // Binary image submitted from phone App during check-in for the participant waiver signature.
        [JsonProperty(PropertyName = "signatureImageBase64")]
        public string SignatureImageBase64 { get; set; }

        /// <summary>
        /// Identifies which device recorded the check-in.
        /// </summary>
        [JsonProperty(PropertyName = "deviceId")]
        public string DeviceId { get; set; }

        [JsonProperty(PropertyName = "signedWaivers")]
        public IEnumerable<SignedWaiversDto> SignedWaivers { get; set; }

        // TRUE/FALSE whether to send check-in confirmation email.
        [JsonProperty(PropertyName = "checkinEmailRequested")]
        public bool CheckinEmailRequested { get; set; }
    }
}
