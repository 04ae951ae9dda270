/*
 * Both fulfillment updates are PUTs with a string body. They differ only in their path, where the
 * list variant adds a final /list segment.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Refit;

namespace EventCheckIn.Services.Interfaces.Rest
{
    public interface IInvoiceApiRestService
    {
        [Put("/invoiceservice/rest/v1/mobile/orderline/fulfillment/list")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> UpdateFulfilledQuantityBulk([Body] string jsonString);

        [Put("/invoiceservice/rest/v1/mobile/orderline/fulfillment")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> UpdateFulfilledQuantity([Body] string jsonString);
    }
}
