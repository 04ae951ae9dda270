/*
 * Refit interface for the user-service auth endpoints. All four are POSTs, and none declares the
 * Authorization header that the other REST interfaces carry.
 */
using Refit;
using System.Net.Http;
using System.Threading.Tasks;

namespace EventCheckIn.Services.Interfaces.Rest
{
    public interface IAuthApiRestService
    {
        [Post("/userservice/rest/v1/users/authenticate")]
        Task<HttpResponseMessage> LoginAsync([Body] string jsonRequest);

        /// <summary>
        /// The logout id travels in the URL path, not in a body.
        /// </summary>
        [Post("/userservice/rest/v1/users/logout/{id}")]
        Task<HttpResponseMessage> LogoutAsync([AliasAs("id")] long id);

        [Post("/userservice/rest/v1/users/forgotpassword")]
        Task<HttpResponseMessage> InitiateResetPassword([Body] string jsonRequest);

        [Post("/userservice/rest/v1/users/validateauth")]
        Task<HttpResponseMessage> ValidateAuthToken([Body] string jsonRequest);
    }
}
