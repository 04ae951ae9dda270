/*
 * Wraps a product's variants together with its team settings locales string.
 */
using System.Collections.Generic;

namespace EventCheckIn.DAL.Models.Product
{
    public class Product
    {
        public IEnumerable<ProductVariant> ProductVariants { get; set; }

        public string TeamSettingsLocales { get; set; }
    }
}
