/*
 * Finds events for an org id and returns a single EventsListDto rather than a sequence.
 */
using System.Threading.Tasks;
using EventCheckIn.DAL.ViewModels.Events;

namespace EventCheckIn.Services.Interfaces
{
    public interface ISearchApiService
    {
        Task<EventsListDto> FindEventByOrgId(long orgId);
    }
}
