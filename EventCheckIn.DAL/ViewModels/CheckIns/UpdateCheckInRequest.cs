/*
 * Bundles several check-in records with one flag that asks for a check-in confirmation email.
 */
using System.Collections.Generic;

namespace EventCheckIn.DAL.ViewModels.CheckIns
{
    public class UpdateCheckInRequest
    {
        public IEnumerable<CheckInRequest> CheckInsList { get; set; }
        public bool CheckinEmailRequested { get; set; }
    }
}
