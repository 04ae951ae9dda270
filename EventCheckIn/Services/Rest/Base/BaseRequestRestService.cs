using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using EventCheckIn.HttpClentHandlers;

namespace EventCheckIn.Services.Rest.Base
{
    /// <summary>
    /// Sends one request through the authenticated handler. isAuthorized adds the Authorization
    /// marker, so the handler attaches the auth cookies; timeouts are in seconds. A failure to send
    /// comes back as a 408 response, never as an exception.
    /// </summary>
    public class BaseRequestRestService
    {
        public async Task<HttpResponseMessage> SendAsync(bool isAuthorized, HttpMethod method, Uri uri, string content,
            int timeout = 60, Uri baseUri = null)
        {
            // A relative path such as "/userservice/..." is resolved against the base address.
            if (baseUri != null && !uri.IsAbsoluteUri)
                uri = new Uri(baseUri, uri.OriginalString);

            var client = new HttpClient(new AuthenticatedHttpClientHandler()) { Timeout = TimeSpan.FromSeconds(timeout) };
            var request = new HttpRequestMessage(method, uri);
            if (isAuthorized)
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic");
            // No body on an empty content, as a GET with a body is refused.
            if (!string.IsNullOrEmpty(content))
                request.Content = new StringContent(content);

            try
            {
                return await client.SendAsync(request).ConfigureAwait(false);
            }
            catch (Exception)
            {
                return new HttpResponseMessage(HttpStatusCode.RequestTimeout);
            }
        }

        /// <summary>
        /// The body of a 200 response as a stream, else null.
        /// </summary>
        public async Task<Stream> SendForStreamAsync(bool isAuthorized, HttpMethod method, Uri uri, string content, int timeout)
        {
            var response = await SendAsync(isAuthorized, method, uri, content, timeout).ConfigureAwait(false);
            if (response.StatusCode != HttpStatusCode.OK || response.Content == null)
                return null;

            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }
    }
}
