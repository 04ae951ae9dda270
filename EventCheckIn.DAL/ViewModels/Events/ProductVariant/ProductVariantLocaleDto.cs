/*
 * Holds a product variant's name and description for one locale, with a flag that marks the
 * default locale.
 */
namespace EventCheckIn.DAL.ViewModels.Events.ProductVariant
{
    public class ProductVariantLocaleDto
    {
        public string ErrorMessage { get; set; }

        public string Locale { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool DefaultLocale { get; set; }
    }
}
