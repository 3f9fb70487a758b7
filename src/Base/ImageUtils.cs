/*
 * Reads width, height and bits per pixel from the header bytes of a PNG, GIF or JPEG buffer, and
 * builds square Gaussian blur kernels. DetectFormat checks each leading signature in turn; for
 * JPEG it walks segment headers until it meets a frame header. The integer kernel is derived from
 * the floating one by dividing every cell by its corner.
 */
using System;

namespace Base
{
    public static class ImageUtils
    {
        public static ImageFormat DetectFormat(byte[] buf, out int width, out int height, out int bpp)
        {
            width = height = 0;
            bpp = -1;

            // The fixed offsets read below all fall within these 32 bytes; the JPEG walk checks
            // its own bounds.
            if (buf.Length < 32)
                return ImageFormat.Unknown;

            if (
                (buf[0] == 137) &&
                (buf[1] == 80) &&
                (buf[2] == 78) &&
                (buf[3] == 71) &&
                (buf[4] == 13) &&
                (buf[5] == 10) &&
                (buf[6] == 26) &&
                (buf[7] == 10))
            {
                // PNG width and height are four-byte big-endian values in IHDR.
                width = (buf[19] + (buf[18] << 8) + (buf[17] << 16) + (buf[16] << 24));
                height = (buf[23] + (buf[22] << 8) + (buf[21] << 16) + (buf[20] << 24));
                bpp = -1;
                // Byte 25 is the color type and byte 24 the bit depth per channel, so bpp is depth
                // times channel count: type 6 at depth 8 gives 32, palette images report 8, and
                // unknown types keep -1.
                switch (buf[25])
                {
                    case 0: bpp = buf[24]; break;
                    case 2: bpp = buf[24] * 3; break;
                    case 3: bpp = 8; break;
                    case 4: bpp = buf[24] * 2; break;
                    case 6: bpp = buf[24] * 4; break;
                }
                return ImageFormat.Png;
            }

            if (
                (buf[0] == 71) &&
                (buf[1] == 73) &&
                (buf[2] == 70))
            {
                // Width and height are little-endian 16-bit values at bytes 6 to 9.
                width = (buf[7] << 8) | (buf[6]);
                height = (buf[9] << 8) | (buf[8]);
                // The low three bits of the packed byte plus one, so 0b111 gives 8.
                bpp = (buf[10] & 7) + 1;
                return ImageFormat.Gif;
            }

            if (
                (buf[0] == 0xFF) &&
                (buf[1] == 0xD8))
            {
                bool found = false;
                var pos = 4;
                // Each segment length counts its own two length bytes, so adding it to the
                // position of those bytes lands on the next marker; a length of 16 read at 4 moves
                // pos to 20, which must hold 0xFF.
                var length = (buf[pos] << 8) | (buf[pos + 1]);
                while (pos < buf.Length)
                {
                    pos += length;
                    if ((pos + 9) >= buf.Length || buf[pos] != 0xFF)
                        return ImageFormat.Unknown;

                    // The baseline (C0) or progressive (C2) frame header stores height before
                    // width, then the component count; three components give bpp 24.
                    if (buf[pos + 1] == 0xC0 || buf[pos + 1] == 0xC2)
                    {
                        height = (buf[pos + 5] << 8) | (buf[pos + 6]);
                        width = (buf[pos + 7] << 8) | (buf[pos + 8]);
                        bpp = buf[pos + 9] * 8;
                        found = true;
                        break;
                    }

                    pos += 2;
                    length = (buf[pos] << 8) | (buf[pos + 1]);
                }

                if (!found)
                    return ImageFormat.Unknown;

                return ImageFormat.Jpeg;
            }

            return ImageFormat.Unknown;
        }

        public static double[,] GetGaussianBlurKernel(int length, double weight)
        {
            double[,] kernel = new double[length, length];
            double sumTotal = 0;

            // The center cell sits at index length/2, so lengths are expected to be odd; length 5
            // gives offsets -2 to 2.
            int kernelRadius = length / 2;
            double distance = 0;

            // Dividing by sumTotal later cancels this factor, so only the relative weights matter.
            double coefficient = 1.0 / (2.0 * Math.PI * Math.Pow(weight, 2));

            for (int filterY = -kernelRadius;
                 filterY <= kernelRadius;
                 filterY++)
            {
                for (int filterX = -kernelRadius;
                    filterX <= kernelRadius;
                    filterX++)
                {
                    distance = ((filterX * filterX) + (filterY * filterY)) / (2 * (weight * weight));

                    kernel[filterY + kernelRadius, filterX + kernelRadius] = coefficient * Math.Exp(-distance);

                    sumTotal += kernel[filterY + kernelRadius, filterX + kernelRadius];
                }
            }

            for (int y = 0; y < length; ++y)
                for (int x = 0; x < length; ++x)
                    kernel[y, x] = kernel[y, x] * (1.0 / sumTotal);

            return kernel;
        }

        public static int[,] GetNormalizedGaussianBlurKernel(int length, double weight)
        {
            var kernel = GetGaussianBlurKernel(length, weight);
            // The corner holds the smallest value, so dividing by it makes the corners 1
            // and the other cells their truncated ratios.
            var normalized = new int[length, length];

            // For length 3 and weight 1, the edge and center ratios to the corner are about 1.65
            // and 2.72, truncated to 1s around a center of 2.
            for (int y = 0; y < length; ++y)
                for (int x = 0; x < length; ++x)
                    normalized[y, x] = (int)(kernel[y, x] / kernel[0, 0]);

            return normalized;
        }
    }
}
