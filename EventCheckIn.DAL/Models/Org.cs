/*
 * Data model for a user's role in an org, with permission and product-access lists that point back
 * to it through OrgOId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace EventCheckIn.DAL.Models
{
    public class Org
    {
        public Org()
        {
            // Both lists start empty, so callers can enumerate them before anything is loaded
            // without checking for null.
            Permissions = new List<Permission>();
            ProductAccessList = new List<ProductAccess>();
        }

        /// <summary>
        /// OId is the primary key, while OrgId is a separate value.
        /// </summary>
        [Key]
        public long OId { get; set; }
        public string ErrorMessage { get; set; }
        public long UserId { get; set; }
        public string Email { get; set; }
        public long OrgId { get; set; }
        public string RoleType { get; set; }
        public virtual IEnumerable<Permission> Permissions { get; set; }
        public bool AllProducts { get; set; }
        public virtual IEnumerable<ProductAccess> ProductAccessList { get; set; }
        public string Name { get; set; }
        public bool Favorite { get; set; }
        public bool IsOnlyDraftEvents { get; set; }
        public bool IsOnlyEndedEvents { get; set; }
    }
}
