/*
 * Refit interface for paged event search. The org id, page number and page size all fill path
 * segments, so each page is a separate GET, and the caller chooses the page size per request.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Refit;

namespace EventCheckIn.Services.Interfaces.Rest
{
    public interface ISearchApiRestService
    {
        /// <summary>
        /// Method to get Events from OrgId
        /// </summary>
        /// <param name="orgId">orgId</param>
        /// <returns>httpResponse</returns>
        [Get("/searchservice/rest/v1/events/org/{orgid}/{pagenumber}/{pagesize}")]
        [Headers("Authorization: Basic")]
        Task<HttpResponseMessage> FindEventByOrgId([AliasAs("orgid")] long orgId, [AliasAs("pagenumber")] long pageNumber, [AliasAs("pagesize")] long pageSize);
    }
}
