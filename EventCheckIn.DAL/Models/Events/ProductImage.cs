/*
 * Describes one image for a product, ordered by Sequence and linked back to its Event by both
 * EventId and an Event reference.
 */
namespace EventCheckIn.DAL.Models.Events
{
    public class ProductImage
    {
        public string ErrorMessage { get; set; }
        public long Id { get; set; }
        public long ProductId { get; set; }
        public string ImageUrl { get; set; }
        public string Name { get; set; }
        public int Sequence { get; set; }
        public long EventId { get; set; }
        public Event Event { get; set; }
    }
}
