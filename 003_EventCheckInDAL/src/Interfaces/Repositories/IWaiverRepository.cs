using EventCheckIn.DAL.Contexts;

namespace EventCheckIn.DAL.Interfaces.Repositories
{
    public interface IWaiverRepository
    {
        bool Any(long productId, IApplicationContext context);
    }
}
