/*
 * Refit builds the HTTP client from this interface and fills {id} from the aliased argument. The
 * raw HttpResponseMessage leaves callers to read the status and body themselves.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Refit;

namespace EventCheckIn.Services.Interfaces.Rest
{
    public interface IAdminApiRestService
    {
        [Get("/adminservice/rest/v1/events/org/products/{id}")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> FindEventByOrgId([AliasAs("id")] long Id);
    }
}
