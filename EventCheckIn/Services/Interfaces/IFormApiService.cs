/*
 * List queries take a product id, optional date bounds and a locale, while details are fetched by
 * registrant id. Check-in and check-out both send a RegistrantCheckinsRequest and return only an
 * HTTP status.
 */
using System.Net;
using System.Threading.Tasks;
using EventCheckIn.DAL.ViewModels.CheckIns;
using EventCheckIn.DAL.ViewModels.Attendees;

namespace EventCheckIn.Services.Interfaces
{
    public interface IFormApiService
    {
        /// <summary>
        /// dateFrom and dateTo are nullable, so either bound may be left out.
        /// </summary>
        Task<AttendeeListDto> GetAttendeeList(long productId, long? dateFrom, long? dateTo, string locale);

        Task<AttendeeDetailsDto> GetAttendeeDetails(long registrantId);

        Task<HttpStatusCode> CheckInRegistrants(RegistrantCheckinsRequest checkIns);

        Task<HttpStatusCode> CheckOutRegistrants(RegistrantCheckinsRequest checkIns);

        Task<AttendeeListDto> GetAttendeeListSpecial(long productId, long? dateFrom, long? dateTo, string locale);

        /// <summary>
        /// Unlike GetAttendeeDetails, this variant also takes a jsonRequest string along with the
        /// registrant id.
        /// </summary>
        Task<AttendeeDetailsDto> GetAttendeeDetailsSpecial(long registrantId, string jsonRequest);
    }
}
