/*
 * Reads and writes LocalCookie rows through an IApplicationContext, returning the result of
 * SaveChangesAsync or -1 when there is nothing to act on. The read methods come in pairs: one
 * queries the context given to the constructor, the other queries a context the caller passes in.
 * Every write stages its change on the constructor's context with AddSpecialEntity,
 * UpdateEntitySpecial or DeleteEntity and then saves straight away. Update and the Guid and name
 * deletes look the row up first, so a missing row yields -1 with nothing saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using Microsoft.EntityFrameworkCore;

namespace EventCheckIn.DAL.Models.Repositories
{
    public class CookiesRepository : ICookiesRepository
    {
        /// <summary>
        /// The context from the constructor, used by every write and by the reads that take no
        /// context argument.
        /// </summary>
        private readonly IApplicationContext _store;

        public CookiesRepository(IApplicationContext store)
        {
            _store = store;
        }

        public async Task<IEnumerable<LocalCookie>> GetAllItemsAsync()
        {
            return await _store?.LocalCookiesProp?.ToListAsync();
        }
        /// <summary>
        /// Queries the caller's context rather than _store, so results can come from a context
        /// other than the one this repository writes to.
        /// </summary>
        public async Task<IEnumerable<LocalCookie>> GetAllItemsAsync(IApplicationContext context)
        {
            return await context?.LocalCookiesProp?.ToListAsync();
        }

        public async Task<LocalCookie> GetAsync(Guid id)
        {
            return await _store?.LocalCookiesProp?.Where(w => w.Id == id)?.FirstOrDefaultAsync();
        }
        public async Task<LocalCookie> GetAsync(Guid id, IApplicationContext context)
        {
            return await context?.LocalCookiesProp?.Where(w => w.Id == id)?.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Matches on Name rather than Id and returns null when no cookie has that name.
        /// </summary>
        public async Task<LocalCookie> GetByNameAsync(string name, IApplicationContext context)
        {
            return await context?.LocalCookiesProp?.Where(w => w.Name == name)?.FirstOrDefaultAsync();
        }

        /// <summary>
        /// A null cookie stages nothing and returns -1, which tells the caller apart from a
        /// completed save.
        /// </summary>
        public async Task<int> CreateAsync(LocalCookie cookie)
        {
            if (cookie != null)
            {
                _store.AddSpecialEntity(cookie);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        public async Task<int> UpdateAsync(LocalCookie cookie)
        {
            // The existence check by Id runs on _store, so an update of a cookie absent from that
            // context returns -1 without saving.
            var cookieExists = await GetAsync(cookie.Id);
            if (cookieExists != null)
            {
                _store.UpdateEntitySpecial(cookie);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        public async Task<int> DeleteAsync(LocalCookie cookie)
        {
            if (cookie != null)
            {
                _store.DeleteEntity(cookie);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        public async Task<int> DeleteAsync(Guid id)
        {
            var cookie = await GetAsync(id);
            if (cookie != null)
            {
                _store.DeleteEntity(cookie);
                return await _store.SaveChangesAsync();
            }

            return -1;
        }

        /// <summary>
        /// Finds the cookie by Name on _store and hands it to DeleteAsync(LocalCookie), whose null
        /// check turns an unknown name into -1.
        /// </summary>
        public async Task<int> DeleteAsync(string key)
        {
            var cookie = await _store?.LocalCookiesProp?.Where(w => w.Name == key)?.FirstOrDefaultAsync();
            return await DeleteAsync(cookie);
        }

        /// <summary>
        /// Stages a delete for each stored cookie and commits them all with one SaveChangesAsync
        /// call.
        /// </summary>
        public async Task<int> DeleteAllCookiesAsync()
        {
            var cookies = await GetAllItemsAsync();

            foreach (var cookie in cookies)
            {
                _store.DeleteEntity(cookie);
            }

            if (cookies != null)
            {
                // With three cookies the result is whatever the single save reports; with an empty
                // table no save runs and 1 is returned.
                return cookies?.Count() > 0 ? await _store.SaveChangesAsync() : 1;
            }

            return -1;
        }
    }
}
