/*
 * One video URL with a sequence number and an error message.
 */
namespace EventCheckIn.DAL.ViewModels.Products
{
    public class ProductVideo
    {
        public string ErrorMessage { get; set; }

        public string VideoUrl { get; set; }

        public int Sequence { get; set; }
    }
}
