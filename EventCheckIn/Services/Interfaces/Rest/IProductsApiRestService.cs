/*
 * Product-service endpoints for waiver versions, check-in settings and device names. The three
 * check-in settings calls use one route, and the HTTP verb picks the operation: GET with an id
 * reads, POST creates and PUT updates.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Refit;

namespace EventCheckIn.Services.Interfaces.Rest
{
    public interface IProductsApiRestService
    {
        /// <summary>
        /// Product id and locale are both path segments, so each product and locale pair is a
        /// separate GET.
        /// </summary>
        [Get("/productservice/rest/v1/mobile/getWaiverVersionByProductId/{productId}/locale/{locale}")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> GetWaiverVersionByProductId([AliasAs("productid")] long productId, [AliasAs("locale")] string locale);

        [Get("/productservice/rest/v1/products/productcheckinsettings/{productid}")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> GetProductCheckinSettings([AliasAs("productid")] long productId);

        /// <summary>
        /// Shares its route with the PUT below; choosing POST or PUT decides whether the server
        /// creates or updates.
        /// </summary>
        [Post("/productservice/rest/v1/products/productcheckinsettings")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> CreateProductCheckinSettings([Body] string jsonRequest);

        [Put("/productservice/rest/v1/products/productcheckinsettings")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> UpdateProductCheckinSettings([Body] string jsonRequest);

        /// <summary>
        /// Reads the name for one product and device pair; the device id is a string path segment,
        /// while the product id is a long.
        /// </summary>
        [Get("/productservice/rest/v1/mobile/product/{productId}/device/{deviceId}")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> GetDeviceName([AliasAs("productid")] long productId, [AliasAs("deviceId")] string deviceId);

        /// <summary>
        /// Product id, device id and the new device name all sit in the path, with no body. Refit
        /// escapes the name as a path segment.
        /// </summary>
        [Put("/productservice/rest/v1/mobile/product/{productId}/device/{deviceId}/name/{deviceName}")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> SetDeviceName([AliasAs("productid")] long productId, [AliasAs("deviceId")] string deviceId, [AliasAs("deviceName")] string deviceName);
    }
}
