namespace EventCheckIn.DAL.ViewModels.Attendees.RelatedProduct {
    /// <summary>
    /// One add-on item owed to an attendee.
    /// </summary>
    public class RelatedProductMapStringDto {
        public long? RegistrationId { get; set; }

        public long? OrderLineId { get; set; }

        // Related product ID (Not a variant).
        public long? ProductId { get; set; }

        public long? VariantId { get; set; }

        public string Name { get; set; }

        // Total number of item the attendee needs to be provided.
        public long Quantity { get; set; }

        // Quantity that has been provided for the item among the total quantity.
        public long FulfilledQuantity { get; set; }

        public bool Required { get; set; }

        public string Value { get; set; }

        public string Locale { get; set; }

        public bool AttendeeItem { get; set; }
    }
}
