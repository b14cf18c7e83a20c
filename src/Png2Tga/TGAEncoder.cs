/*
 * Writes a bitmap as an uncompressed 32-bit TGA file. It writes an 18-byte header and then the raw
 * pixels, in that order, through BinaryWriters on one stream. The public overload creates the
 * file, then flushes and closes it afterwards.
 */
using System.IO;

namespace Png2Tga
{
    class TGAEncoder
    {
        internal static void Save(string filename, System.Drawing.Bitmap bitmap)
        {
            Stream stream = File.Create(filename);

            Save(stream, bitmap);

            stream.Flush();
            stream.Close();
        }

        private static void Save(Stream stream, System.Drawing.Bitmap bitmap)
        {
            SaveTGAHeader(stream, bitmap);
            SaveTGABitmap(stream, bitmap);
            stream.Flush();
        }


        private static void SaveTGAHeader(Stream stream, System.Drawing.Bitmap bitmap)
        {
            BinaryWriter writer = new BinaryWriter(stream);

            writer.Write((byte)0);
            writer.Write((byte)0);
            // Image type 2 means uncompressed true-color, and the five zero bytes after it fill
            // the color map fields.
            writer.Write((byte)2);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((ushort)0);
            writer.Write((ushort)0);
            writer.Write((ushort)bitmap.Width);
            writer.Write((ushort)bitmap.Height);
            writer.Write((byte)0x20);
            // Descriptor 8 declares eight alpha bits per pixel, with bit 5 clear, so rows are
            // stored from bottom to top.
            writer.Write((byte)8);

            writer.Flush();
        }

        private static void SaveTGABitmap(Stream stream, System.Drawing.Bitmap bitmap)
        {
            BinaryWriter writer = new BinaryWriter(stream);

            for (int y = bitmap.Height - 1; y >= 0; y--)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    // BinaryWriter writes the ARGB int little-endian, giving the bytes B, G, R, A,
                    // which is the order TGA expects.
                    writer.Write(bitmap.GetPixel(x, y).ToArgb());
                }
            }

            writer.Flush();
        }
    }
}
