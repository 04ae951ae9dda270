using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.ViewModels;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EventCheckIn.DAL.Models.Repositories
{
    /// <summary>
    /// Repository for User rows over an IApplicationContext. Write methods return -1 when the input
    /// is null or the row is not found, and otherwise return the count from SaveChangesAsync.
    /// </summary>
    public class UserRepository : IUserRepository
    {
        private readonly IApplicationContext _store;

        public UserRepository(IApplicationContext store) 
        {
            _store = store;
        }


        /// <summary>
        /// Gets all user items.
        /// </summary>
        public async Task<IEnumerable<User>> GetAllItemsAsync()
        {
            return await _store?.UsersProp?.ToListAsync();
        }

        /// <summary>
        /// Gets all user items.
        /// </summary>
        /// <param name="context">db context</param>
        /// <returns>List of all users</returns>
        public async Task<IEnumerable<User>> GetAllItemsAsync(IApplicationContext context)
        {
            // Reads through the context passed in rather than the injected store, so the caller
            // decides which context tracks the returned users.
            return await context?.UsersProp?.ToListAsync();
        }

        /// <summary>
        /// Maps a UserDto to a User model.
        /// </summary>
        /// <param name="userDto">The userDto model to be mapped</param>
        /// <returns>A mapped User model</returns>
        public User Map(UserDto userDto)
        {
            // Null strings become "" and a null DateOfBirth becomes 0. ErrorMessage is copied as
            // is and may stay null, and Adress stays null when the DTO has none. IsFirstLaunch and
            // DeviceName are always set to fixed values (true and ""), never taken from the DTO.
            return new User()
            {
                Id = userDto.Id,
                ErrorMessage = userDto.ErrorMessage,
                Email = userDto.Email ?? "",
                FirstName = userDto.FirstName ?? "",
                LastName = userDto.LastName ?? "",
                DateOfBirth = userDto.DateOfBirth ?? 0,
                Gender = userDto.Gender ?? "",
                PhoneNumber = userDto.PhoneNumber ?? "",
                Metadata = userDto.Metadata ?? "",
                Adress = userDto.Adress == null ? null : new Adress
                {
                    Id = userDto.Adress.Id,
                    ErrorMessage = userDto.Adress.ErrorMessage,
                    Addr1 = userDto.Adress.Addr1 ?? "",
                    Addr2 = userDto.Adress.Addr2 ?? "",
                    City = userDto.Adress.City ?? "",
                    State = userDto.Adress.State ?? "",
                    CountryCode = userDto.Adress.CountryCode ?? "",
                    PostalCode = userDto.Adress.PostalCode ?? "",

                },
                Active = userDto.Active,
                WalletId = userDto.WalletId ?? "",
                AuthProvider = userDto.AuthProvider ?? "",
                IsFirstLaunch = true,
                DeviceName = ""
            };
        }

        /// <summary>
        /// Maps a User to a UserDto.
        /// </summary>
        /// <param name="user">The user model to be mapped</param>
        /// <returns>A mapped UserDto model</returns>
        public UserDto RevertMap(User user)
        {
            // Uses the same null rules as Map. IsFirstLaunch and DeviceName are not carried over,
            // so mapping a User to a DTO and back resets them to true and "".
            return new UserDto()
            {
                Id = user.Id,
                ErrorMessage = user.ErrorMessage,
                Email = user.Email ?? "",
                FirstName = user.FirstName ?? "",
                LastName = user.LastName ?? "",
                DateOfBirth = user.DateOfBirth ?? 0,
                Gender = user.Gender ?? "",
                PhoneNumber = user.PhoneNumber ?? "",
                Metadata = user.Metadata ?? "",
                Adress = user.Adress == null ? null : new AdressDto
                {
                    Id = user.Adress.Id,
                    ErrorMessage = user.Adress.ErrorMessage,
                    Addr1 = user.Adress.Addr1 ?? "",
                    Addr2 = user.Adress.Addr2 ?? "",
                    City = user.Adress.City ?? "",
                    State = user.Adress.State ?? "",
                    CountryCode = user.Adress.CountryCode ?? "",
                    PostalCode = user.Adress.PostalCode ?? "",

                },
                Active = user.Active,
                WalletId = user.WalletId ?? "",
                AuthProvider = user.AuthProvider ?? "",
            };
        }
        
        /// <summary>
        /// Gets a single user
        /// </summary>
        /// <param name="id">The id of the user</param>
        /// <returns>A single User object</returns>
        public async Task<User> GetAsync(long id)
        {
            // FirstOrDefaultAsync yields null when no user has this id. Update and delete treat
            // that null as "not found".
            return await _store.UsersProp.Where(w => w.Id == id).FirstOrDefaultAsync();
        }
        
        /// <summary>
        /// Gets a single user
        /// </summary>
        /// <param name="id">The id of the user</param>
        /// <param name="context">DB context</param>
        /// <returns>A single User object</returns>
        public async Task<User> GetAsync(long id, IApplicationContext context)
        {
            return await context.UsersProp.Where(w => w.Id == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Creates a single User object.
        /// </summary>
        /// <param name="user">A user to be added</param>
        /// <returns>The number of records affected by inserting</returns>
        public async Task<int> CreateAsync(User user)
        {
            // A null user returns -1 without touching the store, which keeps it distinct from 0
            // rows saved.
            if (user == null)
            {
                return -1;
            }
            _store.AddSpecialEntity(user);
            return await _store.SaveChangesAsync();
        }
        
        /// <summary>
        /// Updates a single User object.
        /// </summary>
        /// <param name="user">The user to be updated</param>
        /// <returns>The number of records affected by the update</returns>
        public async Task<int> UpdateAsync(User user)
        {
            // The row is looked up through the injected store, so the id must exist there.
            // Otherwise the result is -1.
            var dbUser = await GetAsync(user.Id);
            if (dbUser == null)
            {
                return -1;
            }
            // Fields are copied onto the stored entity one by one. Id is never changed, and
            // IsFirstLaunch is not copied, so its stored value is kept.
            dbUser.Active = user.Active;
            // The address is replaced by reference and becomes null when the incoming user has
            // none.
            dbUser.Adress = user.Adress;
            dbUser.AuthProvider = user.AuthProvider;
            dbUser.DateOfBirth = user.DateOfBirth;
            dbUser.DeviceName = user.DeviceName;
            dbUser.Email = user.Email;
            dbUser.ErrorMessage = user.ErrorMessage;
            dbUser.FirstName = user.FirstName;
            dbUser.Gender = user.Gender;
            dbUser.LastName = user.LastName;
            dbUser.Metadata = user.Metadata;
            dbUser.PhoneNumber = user.PhoneNumber;
            dbUser.WalletId = user.WalletId;
            _store.UpdateEntitySpecial(dbUser);
            return await _store.SaveChangesAsync();
        }

        /// <summary>
        /// Deletes a single user
        /// </summary>
        /// <param name="id">The id of the user to be deleted</param>
        /// <returns>An int reflecting the number of records affected by the delete action</returns>
        public async Task<int> DeleteAsync(long id)
        {
            // Returns -1 when no user has this id.
            var user = await GetAsync(id);
            if(user == null)
            {
                return -1;
            }
            // useful when cascadedelete is not implemented 
            _store.DeleteEntity(user.Adress);
            // One SaveChangesAsync commits both removals, so the count includes the address row as
            // well as the user.
            _store.DeleteEntity(user);
            return await _store.SaveChangesAsync();
        }

        /// <summary>
        /// Deletes a single user
        /// </summary>
        /// <param name="user">The user to be deleted</param>
        /// <returns>An int reflecting the number of records affected by the delete action</returns>
        public async Task<int> DeleteAsync(User user)
        {
            if(user == null)
            {
                return -1;
            }
            // useful when cascadedelete is not implemented 
            _store.DeleteEntity(user.Adress);
            _store.DeleteEntity(user);
            return await _store.SaveChangesAsync();
        }

        /// <summary>
        /// Deletes all users
        /// </summary>
        /// <returns>An int suggesting the number of rows affected by this query</returns>
        public async Task<int> DeleteAllUsersAsync()
        {
            // Loads every user into memory and stages one removal each, then saves once. With no
            // users nothing is staged, and the result is 0 unless other changes are pending.
            var users = await GetAllItemsAsync();
            foreach (var user in users)
            {
                _store.DeleteEntity(user);
            }
            return await _store.SaveChangesAsync();
        }

    }
}
