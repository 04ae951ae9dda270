/*
 * Holds a postal address as two address lines, city, state, country code and postal code. Id
 * carries the data-annotation Key attribute, and JsonIgnore keeps it out of JSON in both
 * directions.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels
{
    public class AdressDto
    {
        [Key]
        [JsonIgnore]
        public long Id { get; set; }

        public string ErrorMessage { get; set; }

        // Street address
        public string Addr1 { get; set; }

        // Unit, suite, etc
        public string Addr2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string CountryCode { get; set; }

        public string PostalCode { get; set; }
    }
}
