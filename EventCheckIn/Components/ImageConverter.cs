using System.IO;
using System.Threading.Tasks;

namespace EventCheckIn.Components
{
    public static class ImageConverter
    {
        /// <summary>
        /// Copies the whole stream, from its current position, into a byte array.
        /// </summary>
        public static async Task<byte[]> ReadFully(Stream input)
        {
            using (var memory = new MemoryStream())
            {
                await input.CopyToAsync(memory);
                return memory.ToArray();
            }
        }
    }
}
