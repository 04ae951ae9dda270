/*
 * Holds a product's check-in settings for JSON exchange, with each property bound to a camelCase
 * key through JsonProperty. The flags switch on registration details, bib numbers, selfie and
 * waiver signature, and AppliesAllVariants or ProductVariantIds tell which variants the settings
 * cover.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels.Attendees.ProductCheckInSettings
{
    public class ProductCheckInSettingsDto
    {
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "productId")]
        public long? ProductId { get; set; }

        [JsonProperty(PropertyName = "appliesAllVariants")]
        public bool AppliesAllVariants { get; set; }

        [JsonProperty(PropertyName = "registrationDetails")]
        public bool RegistrationDetails { get; set; }

        /// <summary>
        /// The JSON key matches the property spelling exactly, and editing either one changes the
        /// key that is written.
        /// </summary>
        [JsonProperty(PropertyName = "assingingBibNumbers")]
        public bool AssingingBibNumbers { get; set; }

        [JsonProperty(PropertyName = "attendeeSelfie")]
        public bool AttendeeSelfie { get; set; }

        [JsonProperty(PropertyName = "waiverSign")]
        public bool WaiverSign { get; set; }

        [JsonProperty(PropertyName = "productVariantIds")]
        public IEnumerable<long> ProductVariantIds { get; set; }
    }
}
