/*
 * Signs users in and out of the user service, starts password resets and checks a stored auth
 * token. LoginAsync, LogoutAsync, ResetPassword and ValidateAuthToken use the typed client from
 * GetService, while the Special variants send raw requests through BaseRequestRestService. Logins
 * and a successful token check store the user id in the static UserId, which both logout calls
 * send, so logout depends on one of them running first. Failures come back as null or BadRequest
 * instead of exceptions.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Interfaces.Rest;
using EventCheckIn.Constants;
using EventCheckIn.DAL.ViewModels;
using Xamarin.Essentials;
using EventCheckIn.ViewModels.Base;
using EventCheckIn.Services.Rest.Base;
using System.Net.Http;

namespace EventCheckIn.Services.Rest
{
    public class AuthApiService : BaseRestService<IAuthApiRestService>, IAuthApiService
    {
        /// <summary>
        /// Shared by all instances; IsSignIn and CurrentUser are not set in this class.
        /// </summary>
        public static bool IsSignIn { get; set; }
        public static UserDto CurrentUser { get; set; }
        public static long UserId { get; set; }
        private BaseRequestRestService RequestRestService { get; }

        public AuthApiService() : base(EnvironmentConfig.Current.UserUrl)
        {
            RequestRestService = new BaseRequestRestService();

        }
        /// <summary>
        /// Serializes email and cleartext password to JSON, posts it through the typed client and
        /// returns the deserialized user, or null on a non-200 status or any exception.
        /// </summary>
        public async Task<UserDto> LoginAsync(string email, string password)
        {
            try
            {
                var loginDto = new RequestUserDto()
                {
                    ErrorMessage = null,
                    Email = email,
                    CleartextPassword = password
                };
                var content = JsonConvert.SerializeObject(loginDto);

                var result = await GetService(EnvironmentConfig.Current.UserUrl).LoginAsync(content);

                if (result.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                var resultContent = await result.Content.ReadAsStringAsync();
                var user = JsonConvert.DeserializeObject<UserDto>(resultContent);

                // A 200 reply whose body deserializes to null makes this line throw, which the
                // catch turns into a null result.
                UserId = user.Id;
                return user;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the server's status even when it is not 200; only an exception becomes
        /// BadRequest, so BadRequest alone does not prove the request was sent.
        /// </summary>
        public async Task<HttpStatusCode> LogoutAsync()
        {
            try
            {
                var result = await GetService(EnvironmentConfig.Current.UserUrl).LogoutAsync(UserId);
                return result.StatusCode;
            }
            catch (Exception)
            {
                return HttpStatusCode.BadRequest;
            }
        }



        public async Task<UserDto> LoginAsyncSpecial(string email, string password)
        {
            try
            {
                var loginDto = new RequestUserDto()
                {
                    ErrorMessage = null,
                    Email = email,
                    CleartextPassword = password
                };
                var content = JsonConvert.SerializeObject(loginDto);

                // The relative path is combined with the user URL passed as a separate base, with
                // 60 as the argument after the body, unlike LogoutAsyncSpecial, which builds one
                // absolute URI.
                var result = await RequestRestService.SendAsync(true, HttpMethod.Post,
                       new Uri("/userservice/rest/v1/users/authenticate", UriKind.Relative), content, 60,
                            new Uri(EnvironmentConfig.Current.UserUrl));
                // A null response from SendAsync counts as a failed login.
                if (result == null || result.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                var resultContent = await result.Content.ReadAsStringAsync();
                var user = JsonConvert.DeserializeObject<UserDto>(resultContent);

                UserId = user.Id;
                return user;
            }
            catch (Exception e)
            {
                #region LOGCODE
                // Unlike the other catches here, this one reports the exception message as an
                // AUTHException event before returning null.
                App.TrackEvent("AUTHException", new System.Collections.Generic.Dictionary<string, string>
                {
                    { "AUTHException", $"{e.Message}"}
                });
                #endregion
                return null;
            }
        }

        public async Task<HttpStatusCode> LogoutAsyncSpecial()
        {
            try
            {
                // If UserId is still 0 because no login ran, the request goes to .../logout/0.
                var result = await RequestRestService.SendAsync(true, HttpMethod.Post,
                    new Uri($"{EnvironmentConfig.Current.UserUrl}/userservice/rest/v1/users/logout/{UserId}"), "");
                return result.StatusCode;
            }
            catch (Exception)
            {

                return HttpStatusCode.BadRequest;
            }
        }

        public async Task<HttpStatusCode> ResetPassword(string email)
        {
            try
            {
                // Only the email is filled in; reroute URL and locale are sent as null, and the
                // raw status is returned.
                var loginDto = new RequestResetPasswordDto()
                {
                    ErrorMessage = null,
                    Email = email,
                    RerouteUrl = null,
                    Locale = null
                };
                var content = JsonConvert.SerializeObject(loginDto);

                var result = await GetService(EnvironmentConfig.Current.UserUrl).InitiateResetPassword(content);
                return result.StatusCode;
            }
            catch (Exception)
            {
                return HttpStatusCode.BadRequest;
            }
        }

        public async Task<HttpStatusCode> ValidateAuthToken()
        {
            try
            {
                // Reads the stored auth key and token from the cookie service and sends them as
                // JSON for validation.
                var clientAuthKey = await DependencyLocator.CookieService.GetAuthKeyAndToken();
                var content = JsonConvert.SerializeObject(clientAuthKey);
                var result = await GetService(EnvironmentConfig.Current.UserUrl).ValidateAuthToken(content);

                if (result.StatusCode != HttpStatusCode.OK)
                {
                    return result.StatusCode;
                }

                // The body is read as a plain integer id: "42" sets UserId to 42, while a body
                // that is not an integer leaves id at 0 and so sets UserId to 0.
                Int32.TryParse(await result.Content.ReadAsStringAsync(), out int id);
                UserId = id;
                return result.StatusCode;

            }
            catch (Exception)
            {
                return HttpStatusCode.BadRequest;
            }
        }
    }
}
