/*
 * Attendee details are fetched by POST with the registrant id in the path. Check-ins go by PUT
 * with a string body.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Refit;

namespace EventCheckIn.Services.Interfaces.Rest
{
    public interface IFormApiRestService
    {
        /// <summary>
        /// Declared as POST with no body parameter, so the registrant id in the path is the only
        /// input.
        /// </summary>
        [Post("/formservice/rest/v1/mobile/attendeedetails/{registrantId}")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> GetAttendeeDetails([AliasAs("registrantId")] long registrantId);

        [Put("/formservice/rest/v1/registrations/checkinregistrants")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> CheckInRegistrants([Body] string jsonString);
    }
}
