using System;
using System.ComponentModel.DataAnnotations;

namespace EventCheckIn.DAL.Models
{
    /// <summary>
    /// A session cookie (AUTH_KEY, AUTH_TOKEN) kept on the device between launches.
    /// </summary>
    public class LocalCookie
    {
        [Key]
        public Guid Id { get; set; }

        public DateTime Expires { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
