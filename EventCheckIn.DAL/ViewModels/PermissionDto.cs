/*
 * Pairs a Guid identifier with a display title for one permission.
 */
using System;

namespace EventCheckIn.DAL.ViewModels
{
    public class PermissionDto
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
    }
}
