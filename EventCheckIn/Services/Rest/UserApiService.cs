using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using EventCheckIn.Constants;
using EventCheckIn.DAL.ViewModels;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Interfaces.Rest;
using EventCheckIn.Services.Rest.Base;
using EventCheckIn.ViewModels.Base;
using Newtonsoft.Json;

namespace EventCheckIn.Services.Rest
{
    public class UserApiService : BaseRestService<IUserApiRestService>, IUserApiService
    {
        public UserApiService() : base(EnvironmentConfig.Current.UserUrl)
        {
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

        /// <summary>
        /// The same orgs list request as the org service makes, so it is sent through it.
        /// </summary>
        public Task<IEnumerable<OrgsDto>> GetOrgsByOrgsIds(IEnumerable<long> ids)
        {
            return DependencyLocator.Resolve<IOrgsApiService>().GetOrgsByOrgsIds(ids);
        }
    }
}
