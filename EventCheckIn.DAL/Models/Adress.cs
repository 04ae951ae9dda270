/*
 * Postal address row keyed by Id; every other field is a plain string with no length or required
 * attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace EventCheckIn.DAL.Models
{
    public class Adress
    {
        [Key]
        public long Id { get; set; }

        public string Addr1 { get; set; }

        public string Addr2 { get; set; }

        public string City { get; set; }

        public string CountryCode { get; set; }

        public string ErrorMessage { get; set; }

        public string PostalCode { get; set; }

        public string State { get; set; }
    }
}
