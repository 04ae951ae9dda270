/*
 * Fetches the events of one organisation from the search service through the base class's typed
 * client, passing the organisation id with the fixed arguments 0 and 50. The JSON reply is mapped
 * to an EventsListDto.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using EventCheckIn.Constants;
using EventCheckIn.DAL.ViewModels.Events;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Interfaces.Rest;
using EventCheckIn.Services.Rest.Base;
using Newtonsoft.Json;

namespace EventCheckIn.Services.Rest
{
    public class SearchApiService : BaseRestService<ISearchApiRestService>, ISearchApiService
    {
        private BaseRequestRestService RequestRestService { get; }

        public SearchApiService() : base(EnvironmentConfig.Current.SearchUrl)
        {
            RequestRestService = new BaseRequestRestService();
        }

        public async Task<EventsListDto> FindEventByOrgId(long orgId)
        {
            try
            {
                var response = await GetService(EnvironmentConfig.Current.SearchUrl).FindEventByOrgId(orgId, 0, 50);
                // Null on a non-200 reply and also on any exception, so callers cannot tell the
                // two apart.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }
                return JsonConvert.DeserializeObject<EventsListDto>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
