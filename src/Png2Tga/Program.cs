/*
 * Loads the image named on the command line and passes a Bitmap copy to TGAEncoder, taking the
 * output name from the second argument or deriving it from the first.
 */
using System;
using System.IO;
using System.Drawing;

namespace Png2Tga
{
    class Program
    {
        static void Main(string[] args)
        {
            string outputFilename = "error.tga";

            if (args.Length == 1)
            {
                // Directory and extension are dropped, so "img/cat.png" becomes "cat.tga" in the
                // working directory.
                outputFilename = Path.GetFileNameWithoutExtension(args[0]) + ".tga";
            }
            else if (args.Length == 2)
            {
                outputFilename = args[1];
            }
            else
            {
                PrintUsage();
                return;
            }

            Image sourceImage = Image.FromFile(args[0]);
            TGAEncoder.Save(outputFilename, new Bitmap(sourceImage));
        }

        private static void PrintUsage()
        {
            Console.WriteLine("Png2Tga <png file> [tga file]");
        }
    }
}
