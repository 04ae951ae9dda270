/*
 * Carries the fulfilled item count for one order line in camelCase JSON, with an error message
 * field.
 */
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels.FulfilledQuantity
{
    public class RequestFulfilledQuantity
    {
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "orderLineId")]
        public long OrderLineId { get; set; }

        [JsonProperty(PropertyName = "fulfilledQuantity")]
        public int FulfilledQuantity { get; set; }
    }
}
