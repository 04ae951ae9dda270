/*
 * Reads, stores and deletes LocalCookie rows; only the read takes a caller's context, while the
 * create and delete calls take none.
 */
using System.Threading.Tasks;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Models;

namespace EventCheckIn.DAL.Interfaces.Repositories
{
    public interface ICookiesRepository
    {
        Task<LocalCookie> GetByNameAsync(string name, IApplicationContext context);
        Task<int> CreateAsync(LocalCookie cookie);
        Task<int> DeleteAsync(string key);
        Task<int> DeleteAllCookiesAsync();
    }
}
