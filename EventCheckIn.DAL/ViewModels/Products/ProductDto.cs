/*
 * Holds a product's variants under the JSON key productVariants, together with its team label
 * texts per locale.
 */
using System.Collections.Generic;
using EventCheckIn.DAL.ViewModels.Events.Products;
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels.Products
{
    public class ProductDto
    {
        [JsonProperty(PropertyName = "productVariants")]
        public IEnumerable<ProductVariantDto> ProductVariants { get; set; }

        public TeamSettingsLocales TeamSettingsLocales { get; set; }
    }
}
