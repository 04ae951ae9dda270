using Refit;
using System.Net.Http;
using System.Threading.Tasks;

namespace EventCheckIn.Services.Interfaces.Rest
{
    /// <summary>
    /// Refit interface for the organisations a user is a member of.
    /// </summary>
    public interface IUserApiRestService
    {
        [Get("/userservice/rest/v1/users/orgs/{userid}")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> GetUserOrgsIds(long userid);
    }
}
