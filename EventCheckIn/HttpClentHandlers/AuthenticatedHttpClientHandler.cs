/*
 * Prepares each request sent through this handler by forcing a JSON content type, asking for gzip,
 * and swapping any Authorization header for AUTH_KEY and AUTH_TOKEN cookies taken from the cookie
 * service. Responses come back with gzip bodies decompressed. A failed or offline send returns a
 * blank response with status RequestTimeout. An OK reply from the auth URL has its Set-Cookie
 * values parsed by GetAuthData and saved through the cookie service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using EventCheckIn.Constants;
using EventCheckIn.DAL.Models;
using EventCheckIn.Helpers;
using EventCheckIn.ViewModels.Base;
using Xamarin.Forms;

namespace EventCheckIn.HttpClentHandlers
{
    internal class AuthenticatedHttpClientHandler : HttpClientHandler
    {
        internal AuthenticatedHttpClientHandler()
        {
            // The container lives as long as the handler, so cookies added for one request stay
            // for later ones.
            CookieContainer = new CookieContainer();
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            ServicePointManager.FindServicePoint(request.RequestUri).ConnectionLeaseTimeout = 0;
            ServicePointManager.DefaultConnectionLimit = 10;
            ServicePointManager.DnsRefreshTimeout = 0;

            if (request.Content?.Headers != null)
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            // The header serves only as a flag; its value is never sent.
            var auth = request.Headers.Authorization;

            //Set Encodding to GZIP
            if (request.Headers.AcceptEncoding.All(v => v.Value != "gzip"))
                request.Headers.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));

            if (auth != null)
            {
                var authToken = await DependencyLocator.CookieService.GetAuthKeyAndToken();

                CookieContainer.Add(request.RequestUri, new Cookie("AUTH_KEY", authToken.AuthKey));
                CookieContainer.Add(request.RequestUri, new Cookie("AUTH_TOKEN", authToken.AuthToken));

                request.Headers.Remove("Authorization");
            }

            // A blank response lets the offline and failure paths return a status instead of
            // throwing.
            var result = new HttpResponseMessage();

            if (ConnectivityHelper.Current.IsConnected)
            {
                try
                {
                    result = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    result.StatusCode = HttpStatusCode.RequestTimeout;
                    // Any send exception, cancellation included, becomes RequestTimeout and
                    // re-enables the app menu.
                    App.Current.IsMenuActive = true;
                }
            }
            else
                result.StatusCode = HttpStatusCode.RequestTimeout;

            // The new StringContent has no gzip encoding header, so callers read plain text.
            if (result.Content?.Headers?.ContentEncoding?.Any(x => x == "gzip") == true)
            {
                using (var stream = await result.Content.ReadAsStreamAsync())
                using (var decompress = new GZipStream(stream, CompressionMode.Decompress))
                using (var reader = new StreamReader(decompress))
                {
                    result.Content = new StringContent(await reader.ReadToEndAsync());
                }
            }

            // New auth data is saved only for an OK reply from exactly UserUrl plus AuthUrl while
            // the container holds a cookie.
            if (result != null && result.StatusCode == HttpStatusCode.OK && CookieContainer.Count > 0
                 && request.RequestUri == new Uri(EnvironmentConfig.Current.UserUrl + EnvironmentConfig.Current.AuthUrl))
            {
                GetAuthData(result);
                _ = Task.Run(async () =>
                     await DependencyLocator.CookieService.SetCookiesFromUri(request.RequestUri, GetAuthData(result))).Result;
            }

            return result;
        }

        private Dictionary<string,string> GetAuthData(HttpResponseMessage message)
        {
            IEnumerable<string> cookies = null;
            if (message.Headers == null || !message.Headers.TryGetValues("Set-Cookie", out cookies))
                cookies = null;
            // No Set-Cookie header at all gives an empty dictionary.
            if (cookies == null)
                return new Dictionary<string, string>();

            // Keeps the first matching header up to its first ';' and strips the name, so
            // "AUTH_KEY=abc; path=/" gives "abc"; with no match the value is null.
            var authKey = cookies?.FirstOrDefault(item => item.StartsWith("AUTH_KEY"))
                ?.Split(';').ToList()[0]?.Replace("AUTH_KEY=", string.Empty);

            var authToken = cookies?.FirstOrDefault(item => item.StartsWith("AUTH_TOKEN"))
                ?.Split(';').ToList()[0]?.Replace("AUTH_TOKEN=", string.Empty);

            return new Dictionary<string, string>{ { "AUTH_KEY" , authKey}, { "AUTH_TOKEN", authToken } };
        }
    }
}
