/*
 * Loads and saves Event rows and their ProductCheckInSettings, and maps an EventDto to an Event.
 * One GetAsync overload takes a caller's context and the other takes none. The UpdateAsync
 * overloads update an event, a product's upload flag, or check-in settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Models.Attendees.ProductCheckInSettings;
using EventCheckIn.DAL.Models.Events;
using EventCheckIn.DAL.ViewModels.Events;

namespace EventCheckIn.DAL.Interfaces.Repositories
{
    public interface IEventsRepository
    {
        Task<Event> GetAsync(long id);
        Task<Event> GetAsync(long id, IApplicationContext context);
        Task<int> UpdateAsync(Event e, IApplicationContext context);
        Task<int> UpdateAsync(long? productId, bool isUploadData, IApplicationContext context);
        Task<ProductCheckInSettings> GetCheckInSettingsByProductIdAsync(long productId, IApplicationContext context);
        /// <summary>
        /// The isNoWaiver flag is passed alongside the settings on both create and update.
        /// </summary>
        Task<int> CreateAsync(ProductCheckInSettings productCheckInSettings, bool isNoWaiver, IApplicationContext context);
        Task<int> UpdateAsync(ProductCheckInSettings productCheckInSettings, bool isNoWaiver, IApplicationContext context);
        Task<IEnumerable<Event>> GetEventsByOrgId(long orgId, IApplicationContext context);
        Event Map(EventDto eventDto);
    }
}
