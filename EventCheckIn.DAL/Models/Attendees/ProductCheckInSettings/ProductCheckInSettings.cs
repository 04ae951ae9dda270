/*
 * Carries per-product check-in options, meaning which steps are enabled and which are locked, plus
 * an error message field; it has no SQLite table mapping.
 */
namespace EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings
{
    public class ProductCheckInSettings
    {
        public string ErrorMessage { get; set; }
        public long Id { get; set; }
        public long? ProductId { get; set; }
        public bool AppliesAllVariants { get; set; }
        public bool RegistrationDetails { get; set; }
        public bool RegistrationDetailsIsLocked { get; set; }
        public bool AssingingBibNumbers { get; set; }
        public bool AssingingBibNumbersIsLocked { get; set; }
        public bool AttendeeSelfie { get; set; }
        public bool WaiverSign { get; set; }
        public bool WaiverSignIsLocked { get; set; }
        /// <summary>
        /// Variant ids are kept in one string; nothing in this class splits or checks it.
        /// </summary>
        public string ProductVariantIds { get; set; }
        public bool ProductVariantsIsLocked { get; set; }
    }
}
