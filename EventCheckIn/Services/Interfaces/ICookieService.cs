/*
 * Writes auth key/value data as cookies for a URI, reads an auth key and token back as a
 * ValidateAuthDto, and deletes cookies.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EventCheckIn.DAL.ViewModels;

namespace EventCheckIn.Services.Interfaces
{
    public interface ICookieService
    {
        Task<int> SetCookiesFromUri(System.Uri uri, Dictionary<string, string> authData);

        Task<ValidateAuthDto> GetAuthKeyAndToken();

        Task<int> DeleteAllCookiesAsync();
    }
}
