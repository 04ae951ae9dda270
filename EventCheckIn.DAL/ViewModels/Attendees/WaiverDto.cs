/*
 * Describes one version of a waiver and its text, with either a list of product variant ids or
 * AllVariants to mark every variant.
 */
using System.Collections.Generic;

namespace EventCheckIn.DAL.ViewModels.Attendees
{
    public class WaiverDto
    {
        public string ErrorMessage { get; set; }

        public long WaiverId { get; set; }

        public string Name { get; set; }

        public string Content { get; set; }

        public long WaiverVersionId { get; set; }

        public IEnumerable<long> ProductVariantIds { get; set; }

        public bool AllVariants { get; set; }
    }
}
