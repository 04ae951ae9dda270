/*
 * One product image: its URL, name, owning product id and a sequence number.
 */
namespace EventCheckIn.DAL.ViewModels.Products
{
    public class ProductImageDto
    {
        public string ErrorMessage { get; set; }

        public long Id { get; set; }

        public long ProductId { get; set; }

        public string ImageUrl { get; set; }

        public string Name { get; set; }

        public int Sequence { get; set; }
    }
}
