/*
 * Groups the related product entries of one attendee entry, linked by AttendeeListInfoId; its
 * child RelatedProductMapString rows live in their own table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;

namespace EventCheckIn.DAL.Models.Attendees.RelatedProduct
{
    [Table("RelatedProductMaps")]
    public class RelatedProductMap
    {
        public RelatedProductMap()
        {
            // Starts with an empty list so the ignored collection is not null on a new instance.
            RelatedProductMapStrings = new List<RelatedProductMapString>();
        }

        [PrimaryKey]
        [Key]
        public string RelatedProductMapId { get; set; }
        public string AttendeeListInfoId { get; set; }
        [Ignore]
        public AttendeeListInfo AttendeeListInfo { get; set; }
        public string String { get; set; }
        [Ignore]
        public IEnumerable<RelatedProductMapString> RelatedProductMapStrings { get; set; }
    }
} 
