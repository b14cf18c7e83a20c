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
            writer.Write((byte)8);

            writer.Flush();
        }

        private static void SaveTGABitmap(Stream stream, System.Drawing.Bitmap bitmap)
        {
            BinaryWriter writer = new BinaryWriter(stream);

            uint rgba;
            for (int c = bitmap.Height - 1; c >= 0; c--)
            {
                for (int r = 0; r < bitmap.Width; r++)
                {
                    rgba = (uint)bitmap.GetPixel(r, c).ToArgb();
                    writer.Write(rgba);
                }
            }

            writer.Flush();
        }
    }
}
