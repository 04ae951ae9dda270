/*
 * Stores one related product line as a SQLite row, carrying order, product and variant ids with
 * quantities, and pointing to its parent group through RelatedProductMapId.
 */
using SQLite;
using System.ComponentModel.DataAnnotations;

namespace EventCheckIn.DAL.Models.Attendees.RelatedProduct
{
    [Table("RelatedProductMapStrings")]
    public class RelatedProductMapString
    {
        [PrimaryKey]
        [Key]
        public string RelatedProductMapStringId { get; set; }
        public long? RegistrationId { get; set; }
        public long? OrderLineId { get; set; }
        public long? ProductId { get; set; }
        public long? VariantId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Quantity and FulfilledQuantity are separate non-nullable counts, so both default to zero
        /// when unset.
        /// </summary>
        public long Quantity { get; set; }
        public long FulfilledQuantity { get; set; }
        public bool Required { get; set; }
        public string Value { get; set; }
        public string Locale { get; set; }
        public bool AttendeeItem { get; set; }
        public string RelatedProductMapId { get; set; }
        [Ignore]
        public RelatedProductMap RelatedProductMap { get; set; }
    }
}
