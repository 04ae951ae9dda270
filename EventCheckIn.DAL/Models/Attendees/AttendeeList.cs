/*
 * Describes one stored attendee list, the parent SQLite row that AttendeeListInfo rows point back
 * to through their AttendeeListId.
 */
using SQLite;
using System.Collections.Generic;

namespace EventCheckIn.DAL.Models.Attendees
{
    [Table("AttendeeLists")]
    public class AttendeeList
    {
        public AttendeeList()
        {
        }

        /// <summary>
        /// Not auto-incremented, so the id must be set before insert.
        /// </summary>
        [PrimaryKey]
        public long AttendeeListId { get; set; }
        [Ignore]
        public ICollection<AttendeeListInfo> AttendeeListInfos { get; set; }
        public long ServerTime { get; set; }
        public long TotalPotentialCheckins { get; set; }
        public long LastUpdateDate { get; set; }
    }
}
