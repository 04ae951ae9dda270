/*
 * Wraps per-order-line fulfilled quantities under the JSON key fulfilledQuantityList, which
 * differs from the property name RequestFulfilledQuantity, together with an error message.
 */
using System.Collections.Generic;
using EventCheckIn.DAL.ViewModels.FulfilledQuantity;
using Newtonsoft.Json;

namespace EventCheckIn.DAL.ViewModels
{
    public class RequestFulfilledQuantityList
    {
        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "fulfilledQuantityList")]
        public List<RequestFulfilledQuantity> RequestFulfilledQuantity { get; set; }
    }
}
