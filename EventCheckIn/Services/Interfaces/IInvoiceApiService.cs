/*
 * Updates fulfilled quantities one at a time or as a list; both calls return an ErrorMessageDto
 * rather than a status code.
 */
using System.Threading.Tasks;
using EventCheckIn.DAL.ViewModels;
using EventCheckIn.DAL.ViewModels.Errors;
using EventCheckIn.DAL.ViewModels.FulfilledQuantity;

namespace EventCheckIn.Services.Interfaces
{
    public interface IInvoiceApiService
    {
        Task<ErrorMessageDto> UpdateFulfilledQuantityBulk(RequestFulfilledQuantityList FulfilledQuantities);

        Task<ErrorMessageDto> UpdateFulfilledQuantity(RequestFulfilledQuantity fulfilledQuantity);
    }
}
