using System;
using System.Collections.Generic;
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
        /// The ids are posted as a JSON array. The status code is not checked, so the body is
        /// always deserialised.
        /// </summary>
        public async Task<OrgsDto> GetOrgsByOrgsIds(IEnumerable<long> ids)
        {
            try
            {
                var content = JsonConvert.SerializeObject(ids);
                // The request is built from ProductUrl, not from the OrgUrl given to the base
                // constructor.
                var response = await RequestRestService.SendAsync(true, HttpMethod.Post,
                    new Uri($"{EnvironmentConfig.Current.ProductUrl}/orgservice/rest/v1/orgs/list"),
                    content,60);

                return JsonConvert.DeserializeObject<OrgsDto>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
