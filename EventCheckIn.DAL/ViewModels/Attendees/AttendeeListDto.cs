using System.Collections.Generic;

namespace EventCheckIn.DAL.ViewModels.Attendees
{
    /// <summary>
    /// Attendee list with the server clock at fetch time.
    /// </summary>
    public class AttendeeListDto
    {
        public IEnumerable<AttendeeListInfoDto> AttendeeListInfoDtos { get; set; }

        /// <summary>
        /// Server clock when the list was built.
        /// </summary>
        public long ServerTime { get; set; }

        // Potential number of check-ins, which depends on the capacity
        // set during check-in settings in Manager UI/Web.
        public long TotalPotentialCheckins { get; set; }
    }
}
