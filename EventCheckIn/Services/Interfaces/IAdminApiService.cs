/*
 * Looks up events by a numeric id and returns EventDto items rather than a raw HTTP response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EventCheckIn.DAL.ViewModels.Events;

namespace EventCheckIn.Services.Interfaces
{
    public interface IAdminApiService
    {
        Task<IEnumerable<EventDto>> FindEventByOrgIdSpecial(long id);
    }
}
