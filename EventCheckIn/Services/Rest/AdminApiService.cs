/*
 * Fetches the events for one organisation id from the admin service and turns the JSON reply into
 * EventDto objects, reporting any failure as null.
 */
using EventCheckIn.DAL.ViewModels.Events;
using EventCheckIn.Services.Interfaces.Rest;
using EventCheckIn.Services.Rest.Base;
using EventCheckIn.Constants;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using EventCheckIn.Services.Interfaces;

namespace EventCheckIn.Services.Rest
{
    public class AdminApiService : BaseRestService<IAdminApiRestService>, IAdminApiService
    {
        private BaseRequestRestService RequestRestService { get; }

        public AdminApiService() : base(EnvironmentConfig.Current.AdminUrl)
        {
            RequestRestService = new BaseRequestRestService();
        }

        public async Task<IEnumerable<EventDto>> FindEventByOrgIdSpecial(long id)
        {
            try
            {
                // Builds an absolute URI from the configured admin URL, so id 7 gives
                // .../events/org/products/7, and sends a GET with an empty body.
                var eventsUser = await RequestRestService.SendAsync(true, HttpMethod.Get,
                        new Uri($"{EnvironmentConfig.Current.AdminUrl}/adminservice/rest/v1/events/org/products/{id}"), "");
                // A non-200 status, an exception or a failed parse all give null, so callers
                // cannot tell an error from no result; an empty JSON array gives an empty list.
                if (eventsUser.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return null;
                }

                var eventsUserContent = await eventsUser.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<IEnumerable<EventDto>>(eventsUserContent);
            }
            catch (Exception)
            {

                return null;
            }
        }
    }
}
