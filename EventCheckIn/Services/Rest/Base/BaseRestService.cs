using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using EventCheckIn.HttpClentHandlers;
using Newtonsoft.Json;
using Refit;

namespace EventCheckIn.Services.Rest.Base
{
    /// <summary>
    /// Base of the REST services: a Refit client of T for each base address asked for, sending
    /// through the handler that swaps the Authorization marker for the stored auth cookies.
    /// </summary>
    public abstract class BaseRestService<T> where T : class
    {
        private readonly ConcurrentDictionary<string, T> _services = new ConcurrentDictionary<string, T>();

        // The address given here is not kept: each request names the environment's current one.
        protected BaseRestService(string baseUrl)
        {
        }

        protected T GetService(string baseUrl)
        {
            return _services.GetOrAdd(baseUrl, url => RestService.For<T>(new HttpClient(new AuthenticatedHttpClientHandler())
            {
                BaseAddress = new Uri(url)
            }));
        }

        protected TResult DeserializeJsonFromStream<TResult>(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            using (var jsonReader = new JsonTextReader(reader))
            {
                return new JsonSerializer().Deserialize<TResult>(jsonReader);
            }
        }
    }
}
