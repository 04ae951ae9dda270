using System;

namespace EventCheckIn.Constants
{
    /// <summary>
    /// The server addresses of one environment. Production and Test are single instances, so
    /// callers compare them by reference; each reads its base address from its setting, the
    /// environment variable EVENTCHECKIN_API_URL or EVENTCHECKIN_TEST_API_URL, else
    /// http://127.0.0.1:5080.
    /// </summary>
    public class EnvironmentConfig
    {
        public static EnvironmentConfig Production { get; } = new EnvironmentConfig("Production", "EVENTCHECKIN_API_URL");
        public static EnvironmentConfig Test { get; } = new EnvironmentConfig("Test", "EVENTCHECKIN_TEST_API_URL");
        public static EnvironmentConfig Current { get; set; } = Production;

        private readonly string _variable;

        private EnvironmentConfig(string name, string variable)
        {
            Name = name;
            _variable = variable;
        }

        public string Name { get; }

        // Read on each use, without a trailing slash, so callers can append their paths.
        private string BaseUrl => (Environment.GetEnvironmentVariable(_variable) ?? "http://127.0.0.1:5080").TrimEnd('/');

        public string UserUrl => BaseUrl;
        public string OrgUrl => BaseUrl;
        public string ProductUrl => BaseUrl;
        public string FormUrl => BaseUrl;
        public string InvoiceUrl => BaseUrl;
        public string AdminUrl => BaseUrl;
        public string SearchUrl => BaseUrl;
        public string AuthUrl => "/userservice/rest/v1/users/authenticate";

        public override string ToString() => Name;
    }
}
