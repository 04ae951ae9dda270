/*
 * GetUserOrgsIds returns OrgDto entries, and GetOrgsByOrgsIds returns OrgsDto; the type names
 * differ by one letter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EventCheckIn.DAL.ViewModels;

namespace EventCheckIn.Services.Interfaces
{
    public interface IUserApiService
    {
        Task<IEnumerable<OrgDto>> GetUserOrgsIds(long userid);

        Task<IEnumerable<OrgsDto>> GetOrgsByOrgsIds(IEnumerable<long> ids);
    }
}
