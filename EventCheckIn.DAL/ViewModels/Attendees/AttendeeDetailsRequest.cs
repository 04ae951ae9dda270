/*
 * Carries a product's check-in settings: the product and variant ids they cover, and flags for
 * registration details, bib numbers, selfie and waiver signing steps.
 */
namespace EventCheckIn.DAL.ViewModels.Attendees {
    public class AttendeeDetailsRequest {
        public string ErrorMessage { get; set; }

        public long? Id { get; set; }
        
        public long? ProductId { get; set; }
        
        public bool AppliesAllVariants { get; set; }
        
        public bool RegistrationDetails { get; set; }

        public bool AssingingBibNumbers { get; set; }

        public bool AttendeeSelfie { get; set; }
        
        public bool WaiverSign { get; set; }

        public long[] ProductVariantIds { get; set; }
    }
}
