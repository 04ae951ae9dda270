using System.Collections.Generic;

namespace EventCheckIn.DAL.ViewModels.Attendees.Registrant
{
    /// <summary>
    /// Check-in record for one registrant, as received from or kept by the app.
    /// </summary>
    public class RegistrantCheckInDto
    {
        public string ErrorMessage { get; set; }

        public string Uuid { get; set; }

        public long? RegistrantId { get; set; }

        public string BibNumber { get; set; }

        public string SelfieImageUrl { get; set; }

        // Binary image submitted from phone App during check-in also.
        public string SelfieImageBase64 { get; set; }

        public string CheckinStatus { get; set; }

        public long? CheckinDate { get; set; }

        public long? CheckoutDate { get; set; }

        public string SignatureImageUrl { get; set; }

        // Binary image submitted from phone App during check-in for the participant waiver signature.
        public string SignatureImageBase64 { get; set; }

        public string DeviceId { get; set; }

        public IEnumerable<SignedWaiversDto> SignedWaivers { get; set; }

        /// <summary>
        /// Whether a confirmation email is sent for this check-in.
        /// </summary>
        public bool CheckinEmailRequested { get; set; }
    }
}
