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
    public class UserApiService : BaseRestService<IUserApiRestService>, IUserApiService
    {
        private BaseRequestRestService RequestRestService { get; }

        public UserApiService() : base(EnvironmentConfig.Current.UserUrl)
        {
            RequestRestService = new BaseRequestRestService();
        }

        /// <summary>
        /// The user's memberships, one per organisation; null on any non-200 status or exception.
        /// </summary>
        public async Task<IEnumerable<OrgDto>> GetUserOrgsIds(long userid)
        {
            try
            {
                var response = await GetService(EnvironmentConfig.Current.UserUrl).GetUserOrgsIds(userid);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                return JsonConvert.DeserializeObject<List<OrgDto>>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<IEnumerable<OrgsDto>> GetOrgsByOrgsIds(IEnumerable<long> ids)
        {
            try
            {
                var response = await RequestRestService.SendAsync(true, HttpMethod.Post,
                    new Uri($"{EnvironmentConfig.Current.OrgUrl}/orgservice/rest/v1/orgs/list"),
                    JsonConvert.SerializeObject(ids), 60);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                return JsonConvert.DeserializeObject<List<OrgsDto>>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
