/*
 * Looks up organisations by id on the organisation service. The ids are posted through the
 * BaseRequestRestService to a list endpoint under EnvironmentConfig.Current.OrgUrl, and the JSON
 * reply is mapped to OrgsDto objects.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using EventCheckIn.Constants;
using EventCheckIn.DAL.ViewModels;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Interfaces.Rest;
using EventCheckIn.Services.Rest.Base;
using Newtonsoft.Json;

namespace EventCheckIn.Services.Rest
{
    public class OrgsApiService : BaseRestService<IOrgsApiRestService>, IOrgsApiService
    {
        private BaseRequestRestService RequestRestService { get; }

        public OrgsApiService() : base(EnvironmentConfig.Current.OrgUrl)
        {
            RequestRestService = new BaseRequestRestService();
        }

        /// <summary>
        /// The ids are posted as a JSON array and the service answers with one organisation per
        /// id it knows. Null on a non-200 status or an exception.
        /// </summary>
        public async Task<IEnumerable<OrgsDto>> GetOrgsByOrgsIds(IEnumerable<long> ids)
        {
            try
            {
                // For ids 4 and 9 the body is "[4,9]"; an empty sequence sends "[]".
                var content = JsonConvert.SerializeObject(ids);
                var response = await RequestRestService.SendAsync(true, HttpMethod.Post,
                    new Uri($"{EnvironmentConfig.Current.OrgUrl}/orgservice/rest/v1/orgs/list"),
                    content,60);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                // The reply is read as a JSON array, so an empty array gives an empty list rather
                // than null.
                return JsonConvert.DeserializeObject<List<OrgsDto>>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
