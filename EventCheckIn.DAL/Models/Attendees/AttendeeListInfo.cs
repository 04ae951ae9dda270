/*
 * Holds one attendee entry of an attendee list as a SQLite row, with check-in state kept alongside
 * registration details. Related data lives in separate tables and is joined by id:
 * QuestionAnswerMapId matches QuestionMap.Id, while RelatedProductMap and RegistrantCheckIn rows
 * refer to this row's AttendeeListInfoId.
 */
using EventCheckIn.DAL.Models.Attendees.Registrant;
using EventCheckIn.DAL.Models.Attendees.RelatedProduct;
using SQLite;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace EventCheckIn.DAL.Models.Attendees
{
    [Table("AttendeeListInfos")]
    public class AttendeeListInfo
    {
        public AttendeeListInfo()
        {
        }

        /// <summary>
        /// Foreign key to AttendeeList.AttendeeListId; the AttendeeList property is ignored by
        /// SQLite, so the parent object must be loaded separately.
        /// </summary>
        public long AttendeeListId { get; set; }
        [Ignore]
        public AttendeeList AttendeeList { get; set; }
        /// <summary>
        /// String key with no auto-generation, so callers must assign a unique value before insert.
        /// </summary>
        [Key]
        [PrimaryKey]
        public string AttendeeListInfoId { get; set; }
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
        /// <summary>
        /// Ignored by SQLite; only QuestionAnswerMapId is stored, so this object stays null on a
        /// plain read until it is filled from the QuestionMaps table.
        /// </summary>
        [Ignore]
        public QuestionMap QuestionAnswerMap { get; set; }
        [Ignore]
        public IEnumerable<RelatedProductMap> RelatedProductMaps { get; set; }
        public string Uuid { get; set; }
        public string CheckinStatusType { get; set; }
        public long? CheckInDate { get; set; }
        public long? CheckOutDate { get; set; }
        public string SelfieImageUrl { get; set; }
        public string SignatureImageUrl { get; set; }
        public string BibNumber { get; set; }
        public string DeviceId { get; set; }
        public string Status { get; set; }
        public long? ProductVariantId { get; set; }
        public long? CheckInStartDate { get; set; }  
        public long? CheckInEndDate { get; set; }
        [Ignore]
        public IEnumerable<RegistrantCheckIn> RegistrantCheckIns { get; set; }
        public bool IsCheckinSynchronized { get; set; }
        public string QuestionAnswerMapId { get; set; }
        public bool InThisDay { get; set; }
    }
}
