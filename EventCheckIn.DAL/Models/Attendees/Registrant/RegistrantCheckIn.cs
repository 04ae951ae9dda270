/*
 * Records one check-in action for an attendee as a SQLite row linked to AttendeeListInfo by
 * AttendeeListInfoId, holding status, dates, bib number and image data. Signed waivers are stored
 * in their own table and point back through RegistrantCheckInId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;

namespace EventCheckIn.DAL.Models.Attendees.Registrant
{
    [Table("RegistrantCheckIns")]
    public class RegistrantCheckIn
    {
        [PrimaryKey]
        [Key]
        public string RegistrantCheckInId { get; set; }
        public string AttendeeListInfoId { get; set; }
        [Ignore]
        public AttendeeListInfo AttendeeListInfo { get; set; }
        public string ErrorMessage { get; set; }
        public string Uuid { get; set; }
        public long? RegistrantId { get; set; }
        public string BibNumber { get; set; }
        public string SelfieImageUrl { get; set; }
        /// <summary>
        /// Image data can be held both as a URL and as a Base64 string in the same row.
        /// </summary>
        public string SelfieImageBase64 { get; set; }
        public string CheckinStatus { get; set; }
        public long? CheckinDate { get; set; }
        public long? CheckoutDate { get; set; }
        public string SignatureImageUrl { get; set; }
        public string SignatureImageBase64 { get; set; }
        public string DeviceId { get; set; }
        [Ignore]
        public IEnumerable<SignedWaivers> SignedWaivers { get; set; }
        public bool CheckinEmailRequested { get; set; }
    }
}
