/*
 * Carries a waiver's text and version for a product, with variant scope given by AllVariants or
 * the ProductVariantIds string.
 */
namespace EventCheckIn.DAL.Models.Attendees
{
    public class Waiver
    {
        public long ProductId { get; set; }
        public string ErrorMessage { get; set; }
        public long WaiverId { get; set; }
        public string Name { get; set; }
        public string Content { get; set; }
        public long WaiverVersionId { get; set; }
        public string ProductVariantIds { get; set; }
        public bool AllVariants { get; set; }
    }
}
