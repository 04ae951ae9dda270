/*
 * Login methods return a UserDto, while logout, password reset and token validation return only an
 * HTTP status code, so callers must branch on status values. Each of login and logout also has a
 * Special variant with the same parameters.
 */
using System.Net;
using System.Threading.Tasks;
using EventCheckIn.DAL.ViewModels;

namespace EventCheckIn.Services.Interfaces
{
    public interface IAuthApiService
    {
        Task<UserDto> LoginAsync(string email, string password);

        Task<HttpStatusCode> LogoutAsync();

        Task<HttpStatusCode> ResetPassword(string email);

        Task<HttpStatusCode> ValidateAuthToken();

        Task<UserDto> LoginAsyncSpecial(string email, string password);

        Task<HttpStatusCode> LogoutAsyncSpecial();
    }
}
