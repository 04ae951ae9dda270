/*
 * Stores one attendee's question answers as a SQLite row keyed by a string Id, which
 * AttendeeListInfo.QuestionAnswerMapId points to.
 */
using SQLite;
using System.ComponentModel.DataAnnotations;

namespace EventCheckIn.DAL.Models.Attendees
{
    [Table("QuestionMaps")]
    public class QuestionMap
    {
        [Key]
        [PrimaryKey]
        public string Id { get; set; }
        public string PostalCodeZip { get; set; }
        public string Phone { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// Date of birth is stored as text, unlike the long-valued dates elsewhere in these models.
        /// </summary>
        public string DateOfBirth { get; set; }
        public string Gender { get; set; }
        public string City { get; set; }
        public string StateRegionProvince { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
    }
}
