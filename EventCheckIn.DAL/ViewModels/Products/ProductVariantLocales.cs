/*
 * Holds product variant texts for the en_US locale only, as one property.
 */
using EventCheckIn.DAL.ViewModels.Events.ProductVariant;

namespace EventCheckIn.DAL.ViewModels.Products
{
    public class ProductVariantLocales
    {
        public ProductVariantLocaleDto en_US { get; set; }
    }
}
