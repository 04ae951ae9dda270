/*
 * Product access entry linked to its Org through the OrgOId value.
 */
using System;

namespace EventCheckIn.DAL.Models
{
    public class ProductAccess
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public long OrgOId { get; set; }
        public Org Org { get; set; }
    }
}
