/*
 * Permission entry linked to an Org by OrgOId.
 */
using System;

using SQLite;

namespace EventCheckIn.DAL.Models
{
    public class Permission
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public long OrgOId { get; set; }

        /// <summary>
        /// SQLite skips this property, so only OrgOId is stored.
        /// </summary>
        [Ignore]
        public Org Org { get; set; }
    }
}
