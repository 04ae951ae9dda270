/*
 * Reads User rows through a caller's context and maps a User back to a UserDto. CreateAsync and
 * DeleteAllUsersAsync store or remove users without taking a context.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Models;
using EventCheckIn.DAL.ViewModels;

namespace EventCheckIn.DAL.Interfaces.Repositories
{
    public interface IUserRepository
    {
        Task<IEnumerable<User>> GetAllItemsAsync(IApplicationContext context);
        UserDto RevertMap(User user);
        Task<User> GetAsync(long id, IApplicationContext context);
        Task<int> CreateAsync(User user);
        Task<int> DeleteAllUsersAsync();
    }
}
