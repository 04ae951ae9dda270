/*
 * Stores one waiver signature as a SQLite row, tied to a check-in by RegistrantCheckInId and to
 * the waiver version by WaiverId and WaiverVersionId.
 */
using SQLite;

namespace EventCheckIn.DAL.Models.Attendees.Registrant
{
    [Table("SignedWaivers")]
    public class SignedWaivers
    {
        public string ErrorMessage { get; set; }
        [PrimaryKey]
        public long? Id { get; set; }
        public long? RegistrantId { get; set; }
        public long? WaiverId { get; set; }
        public long? WaiverVersionId { get; set; }
        public bool WaiverSigned { get; set; }
        public long? DateSigned { get; set; }
        public string SignedDuring { get; set; }
        public string Uuid { get; set; }
        public string RegistrantCheckInId { get; set; }
    }
}
