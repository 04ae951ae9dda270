/*
 * Maps the standard registration answers onto C# properties. Their JSON keys are the question
 * labels themselves, with spaces and slashes, such as "Postal Code/ZIP". Every answer is kept as a
 * string, even date of birth. A label that differs from these JsonProperty names in more than
 * letter case is not matched and leaves the property null.
 */
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels.Attendees
{
    public class QuestionMapDto
    {
        [JsonProperty(PropertyName = "Postal Code/ZIP")]
        public string PostalCodeZip { get; set; }

        [JsonProperty(PropertyName = "Phone")]
        public string Phone { get; set; }

        [JsonProperty(PropertyName = "Country")]
        public string Country { get; set; }

        [JsonProperty(PropertyName = "Date of Birth")]
        public string DateOfBirth { get; set; }

        [JsonProperty(PropertyName = "Gender")]
        public string Gender { get; set; }

        [JsonProperty(PropertyName = "City")]
        public string City { get; set; }

        [JsonProperty(PropertyName = "State/Region/Province")]
        public string StateRegionProvince { get; set; }

        [JsonProperty(PropertyName = "Address Line 1")]
        public string AddressLine1 { get; set; }

        [JsonProperty(PropertyName = "Address Line 2 (OPTIONAL)")]
        public string AddressLine2 { get; set; }
    }
}
