using Refit;
using System.Net.Http;
using System.Threading.Tasks;

namespace EventCheckIn.Services.Interfaces.Rest
{
    /// <summary>
    /// Refit interface of the org service; the body is the JSON array of org ids.
    /// </summary>
    public interface IOrgsApiRestService
    {
        [Post("/orgservice/rest/v1/orgs/list")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> GetOrgsByOrgsIds([Body] string jsonRequest);
    }
}
