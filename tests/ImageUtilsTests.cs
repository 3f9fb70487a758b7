/*
 * Tests ImageUtils.DetectFormat on hand-built PNG, GIF and JPEG headers and on short or truncated
 * input, then checks the sums and corner values of the Gaussian blur kernels.
 */
using System.Linq;
using Base;
using Xunit;

namespace Tests
{
    public class ImageUtilsTests
    {
        /// <summary>
        /// Pads the given bytes with zeros to 40 bytes, since a 31-byte buffer is expected to come
        /// back as Unknown.
        /// </summary>
        private static byte[] Header(params byte[] start)
        {
            var buf = new byte[40];
            start.CopyTo(buf, 0);
            return buf;
        }

        [Fact]
        public void PngSizeReadsAllFourBytes()
        {
            int width, height, bpp;
            // The width bytes 00 01 11 70 read big-endian give 0x11170 = 70000. Reading only the
            // low two bytes would give 4464. Height 00 00 01 2C gives 300. Bit depth 8 with colour
            // type 6 is expected to give 32.
            var buf = Header(137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82,
                             0x00, 0x01, 0x11, 0x70, 0x00, 0x00, 0x01, 0x2C, 8, 6);
            Assert.Equal(ImageFormat.Png, ImageUtils.DetectFormat(buf, out width, out height, out bpp));
            Assert.Equal(70000, width);
            Assert.Equal(300, height);
            Assert.Equal(32, bpp);
        }

        [Fact]
        public void GifSizeIsLittleEndian()
        {
            int width, height, bpp;
            // The size is stored low byte first: 0x40, 0x01 gives 0x0140 = 320, and 0xC8, 0x00
            // gives 200. The packed byte 0xF7 is expected to give 8 bits per pixel.
            var buf = Header(71, 73, 70, 56, 57, 97, 0x40, 0x01, 0xC8, 0x00, 0xF7);
            Assert.Equal(ImageFormat.Gif, ImageUtils.DetectFormat(buf, out width, out height, out bpp));
            Assert.Equal(320, width);
            Assert.Equal(200, height);
            Assert.Equal(8, bpp);
        }

        [Fact]
        public void JpegFrameIsFoundAfterAnApp0Segment()
        {
            int width, height, bpp;
            // The APP0 segment with length 0x0010 = 16 must be skipped to reach the FF C0 frame.
            // There, precision 8, height 0x01E0 = 480, width 0x0280 = 640 and 3 components are
            // expected to give 24 bpp.
            var buf = Header(0xFF, 0xD8, 0xFF, 0xE0, 0x00, 0x10, 74, 70, 73, 70, 0, 1, 1, 0, 0, 1, 0, 1, 0, 0,
                             0xFF, 0xC0, 0x00, 0x11, 8, 0x01, 0xE0, 0x02, 0x80, 3);
            Assert.Equal(ImageFormat.Jpeg, ImageUtils.DetectFormat(buf, out width, out height, out bpp));
            Assert.Equal(640, width);
            Assert.Equal(480, height);
            Assert.Equal(24, bpp);
        }

        [Fact]
        public void ShortBuffersAndTruncatedJpegsAreUnknown()
        {
            int width, height, bpp;
            Assert.Equal(ImageFormat.Unknown, ImageUtils.DetectFormat(new byte[31], out width, out height, out bpp));
            Assert.Equal(-1, bpp);
            // The APP0 length bytes 0x10, 0x00 read big-endian give 4096, which points far past
            // the 40-byte buffer, so the result must be Unknown.
            Assert.Equal(ImageFormat.Unknown, ImageUtils.DetectFormat(Header(0xFF, 0xD8, 0xFF, 0xE0, 0x10, 0x00), out width, out height, out bpp));
        }

        [Fact]
        public void BlurKernelsSumToOneAndNormalizeToOneAtTheCorners()
        {
            Assert.Equal(1.0, ImageUtils.GetGaussianBlurKernel(5, 1.5).Cast<double>().Sum(), 10);

            // The 3×3 kernel with sigma 1.0 is expected to scale to whole numbers with 1 at each
            // corner and 2 at the centre.
            Assert.Equal(new[,] { { 1, 1, 1 }, { 1, 2, 1 }, { 1, 1, 1 } }, ImageUtils.GetNormalizedGaussianBlurKernel(3, 1.0));
        }
    }
}
