/*
 * Reads product data from the product service: waiver versions for a locale, a product with its
 * variants, and the check-in settings, which can also be written back. The first two requests go
 * through the BaseRequestRestService with full URLs. The settings calls use the base class's typed
 * client. Reads return null on a non-200 status or an exception. The update returns the status
 * code, or BadRequest on an exception.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings;
using EventCheckIn.DAL.ViewModels.Attendees;
using EventCheckIn.DAL.ViewModels.Products;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Interfaces.Rest;
using EventCheckIn.Services.Rest.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace EventCheckIn.Services.Rest
{
    public class ProductsApiService : BaseRestService<IProductsApiRestService>, IProductsApiService
    {
        private BaseRequestRestService RequestRestService { get; }

        public ProductsApiService() : base(EnvironmentConfig.Current.ProductUrl)
        {
            RequestRestService = new BaseRequestRestService();
        }

        public async Task<IEnumerable<WaiverDto>> GetWaiverVersionByProductIdSpecial(long productId, string locale)
        {
            try
            {
                // The locale is part of the path, so each locale is a separate request.
                var response = await RequestRestService.SendAsync(true, HttpMethod.Get,
                    new Uri($"{EnvironmentConfig.Current.ProductUrl}/productservice/rest/v1/mobile/getWaiverVersionByProductId/{productId}/locale/{locale}"),
                    "", 60);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }
                return JsonConvert.DeserializeObject<IEnumerable<WaiverDto>>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<ProductDto> GetVariantsByProductIdSpecial(long productId)
        {
            try
            {
                // The whole product is fetched by id; the variants come back inside the
                // ProductDto.
                var response = await RequestRestService.SendAsync(true, HttpMethod.Get,
                    new Uri($"{EnvironmentConfig.Current.ProductUrl}/productservice/rest/v1/products/" + productId.ToString()),
                    "", 60);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }
                return JsonConvert.DeserializeObject<ProductDto>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the event's check-in settings, lock flags included, from the service's camel case;
        /// the variant id array becomes the local comma string, and the server's id is not taken
        /// as the local row's. Null on non-200 or exception.
        /// </summary>
        public async Task<ProductCheckInSettings> GetProductCheckinSettings(long productId)
        {
            try
            {
                var response = await GetService(EnvironmentConfig.Current.ProductUrl).GetProductCheckinSettings(productId);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }
                // Parsing into a JObject lets the body be reshaped before it is mapped. ToObject
                // matches camel-case keys to the model's properties without regard to case.
                var body = JObject.Parse(await response.Content.ReadAsStringAsync());
                // Dropping the key leaves the model's Id at its default for the local store to
                // assign.
                body.Remove("id");
                // For example, [3,7] becomes "3,7". An empty array, a missing key or a non-array
                // value becomes null.
                body["productVariantIds"] = body["productVariantIds"] is JArray ids && ids.Count > 0 ? string.Join(",", ids) : null;
                return body.ToObject<ProductCheckInSettings>();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the event's check-in settings, lock flags included, in the service's camel case;
        /// the variant ids go as the local comma string. BadRequest on an exception.
        /// </summary>
        public async Task<HttpStatusCode> UpdateProductCheckinSettings(ProductCheckInSettings checkInSettings)
        {
            try
            {
                // The camel-case resolver lowers the first letter of each property name; a
                // property ProductId, for instance, would be sent as productId.
                var content = JsonConvert.SerializeObject(checkInSettings,
                    new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });
                var response = await GetService(EnvironmentConfig.Current.ProductUrl).UpdateProductCheckinSettings(content);
                return response.StatusCode;
            }
            catch (Exception)
            {
                return HttpStatusCode.BadRequest;
            }
        }
    }
}
