/*
 * Describes one product variant with its open, close and check-in window dates; only OpenDate is
 * required, and the rest may be null.
 */
namespace EventCheckIn.DAL.Models.Product
{
    public class ProductVariant
    {
        public long ProductId { get; set; }
        public long ProductVariantId { get; set; }
        public string Name { get; set; }

        public long OpenDate { get; set; }

        public long? CloseDate { get; set; }

        public long? CheckInStartDate { get; set; }
        public long? CheckInEndDate { get; set; }
    }
}
