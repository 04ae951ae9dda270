/*
 * Fetches OrgsDto records for a set of org ids; IUserApiService declares the same signature.
 */
using EventCheckIn.DAL.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EventCheckIn.Services.Interfaces
{
    public interface IOrgsApiService
    {
        Task<IEnumerable<OrgsDto>> GetOrgsByOrgsIds(IEnumerable<long> ids);
    }
}
