/*
 * Tests the Png2Tga program by loading its assembly, invoking its entry point with argument
 * arrays, and capturing what it prints. Each test gets a fresh temporary folder as the current
 * directory, set in the constructor and restored then deleted in Dispose, so relative file names
 * resolve there.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using Xunit;

namespace Png2Tga.Tests
{
    public class ProgramTests : IDisposable
    {
        private readonly string startDirectory = Environment.CurrentDirectory;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ProgramTests()
        {
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = startDirectory;
            Directory.Delete(folder, true);
        }

        private static string Run(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // The args array is wrapped in an object array so it reaches the entry point as
                // its single string-array parameter.
                Assembly.Load("Png2Tga").EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // Restoring in finally keeps later tests from writing into this StringWriter if
                // the program throws.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        private static void SavePng(string filename)
        {
            Bitmap bitmap = new Bitmap(2, 2);
            bitmap.SetPixel(0, 0, Color.FromArgb(255, 0, 0));
            bitmap.SetPixel(1, 0, Color.FromArgb(0, 255, 0));
            bitmap.SetPixel(0, 1, Color.FromArgb(0, 0, 255));
            // Half alpha on this pixel shows that alpha is copied rather than forced opaque.
            bitmap.SetPixel(1, 1, Color.FromArgb(128, 255, 0, 255));
            bitmap.Save(filename, ImageFormat.Png);
        }

        [Fact]
        public void WritesHeaderThenPixelsBottomRowFirstAsBgra()
        {
            SavePng("in.png");

            Run("in.png", "out.tga");

            // The 18-byte TGA header is type 2 (uncompressed true-colour), width and height 2
            // little-endian, 32 bits per pixel, and descriptor 8 for alpha bits. Next come the
            // bottom row (blue, magenta) and then the top row (red, green), each pixel as B,G,R,A.
            byte[] expected =
            {
                0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 2, 0, 2, 0, 32, 8,
                255, 0, 0, 255, 255, 0, 255, 128,
                0, 0, 255, 255, 0, 255, 0, 255,
            };
            Assert.Equal(expected, File.ReadAllBytes("out.tga"));
        }

        [Fact]
        public void OneArgumentWritesInputNameWithTgaInCurrentDirectory()
        {
            Directory.CreateDirectory("images");
            SavePng(Path.Combine("images", "in.png"));

            Run(Path.Combine("images", "in.png"));

            // 34 bytes is the 18-byte header plus 4 pixels of 4 bytes.
            Assert.Equal(34, new FileInfo("in.tga").Length);
            Assert.False(File.Exists(Path.Combine("images", "in.tga")));
        }

        [Fact]
        public void OtherArgumentCountsPrintUsageAndWriteNothing()
        {
            SavePng("in.png");

            Assert.Equal("Png2Tga <png file> [tga file]" + Environment.NewLine, Run());
            Assert.Equal("Png2Tga <png file> [tga file]" + Environment.NewLine, Run("in.png", "out.tga", "extra"));
            // Only the input remains, so no output file was written.
            Assert.Equal(new[] { Path.Combine(folder, "in.png") }, Directory.GetFiles(folder));
        }
    }
}
