/*
 * Describes an organization for JSON exchange, with each property bound to a camelCase key through
 * JsonProperty. It holds the id and name, billing address, subdomain, tax id, slug, primary email,
 * URL and logo, supported currencies, and a set of feature switches. The bool switches default to
 * false when the JSON omits them, so an absent key reads as disabled.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels
{
    public class OrgsDto
    {
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Id is a non-nullable long, so a missing id reads as 0.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// The billing address is flattened into separate fields here, unlike the nested AdressDto.
        /// </summary>
        [JsonProperty(PropertyName = "billingAddr1")]
        public string BillingAddr1 { get; set; }

        [JsonProperty(PropertyName = "billingAddr2")]
        public string BillingAddr2 { get; set; }

        [JsonProperty(PropertyName = "billingCity")]
        public string BillingCity { get; set; }

        [JsonProperty(PropertyName = "billingState")]
        public string BillingState { get; set; }

        [JsonProperty(PropertyName = "billingCountryCode")]
        public string BillingCountryCode { get; set; }

        [JsonProperty(PropertyName = "billingPostalCode")]
        public string BillingPostalCode { get; set; }

        [JsonProperty(PropertyName = "subdomain")]
        public string Subdomain { get; set; }

        [JsonProperty(PropertyName = "taxIdNumber")]
        public string TaxIdNumber { get; set; }

        [JsonProperty(PropertyName = "slugName")]
        public string SlugName { get; set; }

        [JsonProperty(PropertyName = "holdRemit")]
        public bool HoldRemit { get; set; }

        [JsonProperty(PropertyName = "primaryEmail")]
        public string PrimaryEmail { get; set; }

        [JsonProperty(PropertyName = "orgUrl")]
        public string OrgUrl { get; set; }

        [JsonProperty(PropertyName = "logoImageUrl")]
        public string LogoImageUrl { get; set; }

        [JsonProperty(PropertyName = "useReservation")]
        public bool UseReservation { get; set; }

        // If its a parent-organization
        [JsonProperty(PropertyName = "parent")]
        public bool Parent { get; set; }

        /// <summary>
        /// This stays null, not empty, when the key is missing, so check it before enumerating.
        /// </summary>
        [JsonProperty(PropertyName = "supportedCurrencies")]
        public IEnumerable<string> SupportedCurrencies { get; set; }

        [JsonProperty(PropertyName = "emailEnabled")]
        public bool EmailEnabled { get; set; }

        [JsonProperty(PropertyName = "bulkUploadEnabled")]
        public bool BulkUploadEnabled { get; set; }

        /// <summary>
        /// Output uses the attribute name iPay88Enabled, with a lowercase i, not the property name.
        /// </summary>
        [JsonProperty(PropertyName = "iPay88Enabled")]
        public bool IPay88Enabled { get; set; }

        [JsonProperty(PropertyName = "paysBuyEnabled")]
        public bool PaysBuyEnabled { get; set; }

        [JsonProperty(PropertyName = "downPaymentEnabled")]
        public bool DownPaymentEnabled { get; set; }

        [JsonProperty(PropertyName = "verified")]
        public bool Verified { get; set; }

        [JsonProperty(PropertyName = "eventLogoEnabled")]
        public bool EventLogoEnabled { get; set; }

        [JsonProperty(PropertyName = "sendDailyOrgStatsEmail")]
        public bool SendDailyOrgStatsEmail { get; set; }
    }
}
