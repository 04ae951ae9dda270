/*
 * Fetches waiver versions by product and locale, and product variants. It also reads and writes
 * check-in settings: a read returns a ProductCheckInSettings object, while an update sends one
 * back and returns only an HTTP status.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings;
using EventCheckIn.DAL.ViewModels;
using EventCheckIn.DAL.ViewModels.Attendees;
using EventCheckIn.DAL.ViewModels.Products;

namespace EventCheckIn.Services.Interfaces
{
    public interface IProductsApiService
    {
        Task<IEnumerable<WaiverDto>> GetWaiverVersionByProductIdSpecial(long productId, string locale);

        Task<ProductDto> GetVariantsByProductIdSpecial(long productId);

        Task<ProductCheckInSettings> GetProductCheckinSettings(long productId);

        /// <summary>
        /// Returns a status code, not the stored settings, so a caller that needs the result must
        /// read it again.
        /// </summary>
        Task<HttpStatusCode> UpdateProductCheckinSettings(ProductCheckInSettings checkInSettings);
    }
}
