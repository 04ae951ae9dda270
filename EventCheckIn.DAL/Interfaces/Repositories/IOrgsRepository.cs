/*
 * Reads stored Org rows, either one by org id or all of them, through a caller's context, and maps
 * an OrgDto to an Org.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Models;
using EventCheckIn.DAL.ViewModels;

namespace EventCheckIn.DAL.Interfaces.Repositories
{
    public interface IOrgsRepository
    {
        Task<Org> GetAsyncByOrgId(long orgId, IApplicationContext context);
        Task<IEnumerable<Org>> GetAllItemsAsync(IApplicationContext context);
        Org Map(OrgDto orgDto);
    }
}
