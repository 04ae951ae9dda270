/*
 * Checks whether a product has waivers stored, and maps WaiverDto items to Waiver rows tied to the
 * given product id.
 */
using System.Collections.Generic;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Models.Attendees;
using EventCheckIn.DAL.ViewModels.Attendees;

namespace EventCheckIn.DAL.Interfaces.Repositories
{
    public interface IWaiverRepository
    {
        bool Any(long productId, IApplicationContext context);
        IEnumerable<Waiver> Map(IEnumerable<WaiverDto> waiverDtos, long productId);
    }
}
