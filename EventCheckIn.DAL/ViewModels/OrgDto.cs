/*
 * Describes a user's membership in an organization: user and org ids, email, role, permission
 * names, product access (all products or a listed set), org name and a favorite flag. Id carries
 * the Key attribute.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace EventCheckIn.DAL.ViewModels
{
    public class OrgDto
    {
        [Key]
        public long Id { get; set; }

        public string ErrorMessage { get; set; }

        public long UserId { get; set; }

        public string Email { get; set; }

        public long OrgId { get; set; }

        public string RoleType { get; set; }

        public IEnumerable<string> Permissions { get; set; }

        public bool AllProducts { get; set; }

        public IEnumerable<string> ProductAccessList { get; set; }

        public string Name { get; set; }
        public bool Favorite { get; set; }
    }
}
