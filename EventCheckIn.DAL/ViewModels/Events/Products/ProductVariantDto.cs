/*
 * Describes one variant of a product: its name, open date, optional close date, optional check-in
 * start and end, and localized texts. The nullable dates may be absent.
 */
using EventCheckIn.DAL.ViewModels.Products;

namespace EventCheckIn.DAL.ViewModels.Events.Products
{
    public class ProductVariantDto
    {
        public string ErrorMessage { get; set; }

        public long ProductId { get; set; }

        public long ProductVariantId { get; set; }

        public string Name { get; set; }

        public long OpenDate { get; set; }

        public long? CloseDate { get; set; }
        
        public long? CheckInStartDate { get; set; }
        
        public long? CheckInEndDate { get; set; }

        public ProductVariantLocales ProductVariantLocales { get; set; }
    }
}
