/*
 * Describes one attendee row in the check-in list, and is also the row type that sqlite-net maps
 * to a local table. Scalar fields become table columns: names, registration and order numbers,
 * open, close and check-in dates, status, bib number, image URLs and device id. The question map,
 * related product map, waiver array and registrant check-in list carry [Ignore], so they exist
 * only in memory or JSON and are not stored.
 */
using System.Collections.Generic;
using EventCheckIn.DAL.ViewModels.Attendees.Registrant;
using EventCheckIn.DAL.ViewModels.Attendees.RelatedProduct;
using Newtonsoft.Json;
using SQLite;

namespace EventCheckIn.DAL.ViewModels.Attendees
{
    /// <summary>
    /// sqlite-net uses this name for the table instead of the class name, so renaming it points the
    /// class at a different table.
    /// </summary>
    [Table("AttendeeListInfoDtos")]
    public class AttendeeListInfoDto
    {
        public long? RegistrationId { get; set; }

        public string OrderNumber { get; set; }

        public string ProductVariantName { get; set; }

        public long OpenDate { get; set; }

        public long? CloseDate { get; set; }

        public string RegistrationNumber { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string TeamName { get; set; }

        public string Email { get; set; }

        public long? RegistrantId { get; set; }

        // Untyped object to map a custom question responses to any type of property (for instance, DateTimeOffset).
        [Ignore]
        public QuestionMapDto QuestionAnswerMap { get; set; }

        // "Key":Registration Number, "Value": List of Relates product object.
        [Ignore]
        public IDictionary<string, IEnumerable<RelatedProductMapStringDto>> RelatedProductMap { get; set; }

        public string Uuid { get; set; }

        public string CheckinStatusType { get; set; }

        public long? CheckInDate { get; set; }

        public long? CheckOutDate { get; set; }

        public string SelfieImageUrl { get; set; }

        public string SignatureImageUrl { get; set; }

        public string BibNumber { get; set; }

        public string DeviceId { get; set; }

        [Ignore]
        public string[] WaiverList { get; set; }

        // Registration-based status.
        public string Status { get; set; }

        public long? ProductVariantId { get; set; }

        /// <summary>
        /// Because this list is not stored, a row read back from the table has it as null until it
        /// is filled again.
        /// </summary>
        [Ignore]
        public IEnumerable<RegistrantCheckInDto> RegistrantCheckInDtos { get; set; }
    }
}
