/*
 * Reads the image file named by the first argument, detects its format, size and bit depth, and
 * prints them as JSON together with a hex file signature. It then prints the display version and
 * the computer name. It writes to the error stream and returns 1 when no path is given or the file
 * is missing; otherwise it returns 0.
 */
using System;
using System.IO;
using Base;
using Eldelin;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- PATH (an image file)");
                return 1;
            }
            if (!File.Exists(args[0]))
            {
                Console.Error.WriteLine("no such file: " + args[0]);
                return 1;
            }

            Log.WriteInfo("Example started for {0}", args[0]);
            var bytes = File.ReadAllBytes(args[0]);
            int width, height, bpp;
            var format = ImageUtils.DetectFormat(bytes, out width, out height, out bpp);

            var info = new JDictionary();
            info["format"] = format;
            info["width"] = width;
            info["height"] = height;
            info["bpp"] = bpp;
            // The signature is taken from a MemoryStream over the bytes already read, so the file
            // is not opened a second time.
            info["signature"] = Utils.ConvertToBase16(Utils.GetFileSignature(new MemoryStream(bytes)));
            Console.WriteLine(info.ToString());
            Console.WriteLine(Utils.GetDisplayVersion());
            Console.WriteLine(Utils.GetComputerDisplayName());
            return 0;
        }
    }
}
