// Local stand-in for the NuGet package SignaturePad.Forms: the image export. Draws strokes as
// round-capped lines into an RGBA bitmap and encodes it as a PNG (zlib via System.IO.Compression).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    internal static class PngWriter
    {
        private static readonly uint[] CrcTable = Enumerable.Range(0, 256).Select(n =>
        {
            uint c = (uint)n;
            for (int k = 0; k < 8; k++)
            {
                c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            }
            return c;
        }).ToArray();

        public static byte[] Render(Point[][] strokes, float strokeWidth, Color stroke, Color background)
        {
            double radius = strokeWidth / 2.0;
            var all = strokes.SelectMany(s => s).ToArray();
            double minX = all.Min(p => p.X) - radius - 1;
            double minY = all.Min(p => p.Y) - radius - 1;
            int width = Math.Max(1, (int)Math.Ceiling(all.Max(p => p.X) + radius + 1 - minX));
            int height = Math.Max(1, (int)Math.Ceiling(all.Max(p => p.Y) + radius + 1 - minY));
            var rgba = new byte[width * height * 4];
            byte[] bg = ToBytes(background);
            byte[] fg = ToBytes(stroke);
            for (int i = 0; i < rgba.Length; i += 4)
            {
                Buffer.BlockCopy(bg, 0, rgba, i, 4);
            }
            foreach (var s in strokes)
            {
                for (int i = 0; i < s.Length; i++)
                {
                    var a = s[i];
                    var b = i + 1 < s.Length ? s[i + 1] : s[i];
                    double length = Math.Max(Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y));
                    int steps = Math.Max(1, (int)Math.Ceiling(length * 2));
                    for (int t = 0; t <= steps; t++)
                    {
                        double x = a.X + (b.X - a.X) * t / steps - minX;
                        double y = a.Y + (b.Y - a.Y) * t / steps - minY;
                        Stamp(rgba, width, height, x, y, radius, fg);
                    }
                }
            }
            return Encode(rgba, width, height);
        }

        private static void Stamp(byte[] rgba, int width, int height, double cx, double cy, double r, byte[] color)
        {
            int r0 = (int)Math.Ceiling(r);
            for (int y = (int)cy - r0; y <= (int)cy + r0; y++)
            {
                for (int x = (int)cx - r0; x <= (int)cx + r0; x++)
                {
                    if (x < 0 || y < 0 || x >= width || y >= height)
                    {
                        continue;
                    }
                    double dx = x + 0.5 - cx;
                    double dy = y + 0.5 - cy;
                    if (dx * dx + dy * dy <= Math.Max(r * r, 0.5))
                    {
                        Buffer.BlockCopy(color, 0, rgba, (y * width + x) * 4, 4);
                    }
                }
            }
        }

        private static byte[] ToBytes(Color c)
        {
            return new[] { Channel(c.R), Channel(c.G), Channel(c.B), Channel(c.A) };
        }

        private static byte Channel(double v)
        {
            return (byte)Math.Round(Math.Clamp(v, 0, 1) * 255);
        }

        private static byte[] Encode(byte[] rgba, int width, int height)
        {
            var output = new MemoryStream();
            output.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5); // 8-bit RGBA, no interlace
            WriteChunk(output, "IHDR", header.ToArray());
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++)
                {
                    z.WriteByte(0); // filter: none
                    z.Write(rgba, y * width * 4, width * 4);
                }
            }
            WriteChunk(output, "IDAT", data.ToArray());
            WriteChunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] body)
        {
            WriteInt(s, body.Length);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in typeBytes.Concat(body))
            {
                crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            WriteInt(s, (int)(crc ^ 0xFFFFFFFFu));
        }

        private static void WriteInt(Stream s, int v)
        {
            s.WriteByte((byte)(v >> 24));
            s.WriteByte((byte)(v >> 16));
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }
    }
}
