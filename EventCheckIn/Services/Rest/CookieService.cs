/*
 * Keeps authentication values as local cookie rows and reads them back. Each name gets a fresh row
 * that replaces any stored row of the same name. AUTH_KEY and AUTH_TOKEN are read back into a
 * ValidateAuthDto, and all rows can be cleared. The repository is resolved once in the constructor
 * and shared by every method. Failures come back as -1 or null instead of exceptions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models;
using EventCheckIn.Models;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.ViewModels.Base;

namespace EventCheckIn.Services.Rest
{
    public class CookieService : ICookieService
    {
        private readonly ICookiesRepository _cookiesRepository;

        public CookieService()
        {
            // Resolved once from DependencyLocator; every method below reuses this instance.
            _cookiesRepository = DependencyLocator.Resolve<ICookiesRepository>();
        }

        public async Task<int> SetCookiesFromUri(Uri uri, System.Collections.Generic.Dictionary<string, string> authData)
        {
            try
            {
                // Stays -1 when authData is empty, because no insert runs.
                var result = -1;
                // Each pair becomes one row with a new Guid. With {AUTH_KEY: a, AUTH_TOKEN: b},
                // two rows are written and the method returns the second CreateAsync result. A
                // null dictionary makes ToList throw, so the catch returns -1.
                foreach (var kvp in authData.ToList())
                {
                    var localCookie = new LocalCookie()
                    {
                        Id = Guid.NewGuid(),
                        Name = kvp.Key,
                        Value = kvp.Value
                    };
                    // Zero when no row of this name exists, so the insert goes ahead. A negative
                    // delete result skips the insert, and result keeps the value from the previous
                    // pair.
                    var statusCode = 0;
                    using (var context = new ApplicationContext())
                    {
                        if (await _cookiesRepository.GetByNameAsync(localCookie.Name, context) != null)
                        {
                            statusCode = await _cookiesRepository.DeleteAsync(localCookie.Name);  //delete exist cookie.
                        }
                        if (statusCode >= 0)
                        {
                            result = await _cookiesRepository.CreateAsync(localCookie);  //insert new cookie.
                        }

                    }
                }

                return result;

            }
            catch (Exception)
            {
                return -1;
            }
        }

        public async Task<DAL.ViewModels.ValidateAuthDto> GetAuthKeyAndToken()
        {
            try
            {
                // One context serves both lookups. A missing name yields an empty string rather
                // than null, and any exception yields null instead of a DTO.
                using (var context = new ApplicationContext())
                {
                    return new DAL.ViewModels.ValidateAuthDto()
                    {
                        AuthKey = (await _cookiesRepository.GetByNameAsync("AUTH_KEY", context))?.Value ?? "",
                        AuthToken = (await _cookiesRepository.GetByNameAsync("AUTH_TOKEN", context))?.Value ?? "",
                        RequestSource = null
                    };
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<int> DeleteAllCookiesAsync()
        {
            try
            {
                // The repository's result is passed through unchanged; an exception becomes -1.
                return await _cookiesRepository.DeleteAllCookiesAsync();
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
