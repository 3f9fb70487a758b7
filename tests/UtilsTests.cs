/*
 * Tests Utils: hash digests, file signatures of small and large streams, and version strings taken
 * from the package version. It also covers machine identity, invariant-culture number parsing, hex
 * conversion, Roman numerals, e-mail checks, PropertyChanged raising and stream copying.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using Base;
using Windows.ApplicationModel;
using Xunit;

namespace Tests
{
    public class UtilsTests
    {
        [Fact]
        public void HashesMatchTheirPublishedDigests()
        {
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Convert.ToHexStringLower(Utils.SHA256("abc")));
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Convert.ToHexStringLower(Utils.Sha1(Encoding.UTF8.GetBytes("abc"))));
        }

        private static byte[] Signature(byte[] data)
        {
            return Utils.GetFileSignature(new MemoryStream(data));
        }

        /// <summary>
        /// Flips the lowest bit of one byte in a copy, leaving the input array unchanged.
        /// </summary>
        private static byte[] Changed(byte[] data, int index)
        {
            var copy = (byte[])data.Clone();
            copy[index] ^= 1;
            return copy;
        }

        [Fact]
        public void FileSignatureHashesSmallStreamsWholeAndSamplesLargeOnes()
        {
            // A change at byte 50000 of a 90000-byte stream must change the signature. Of a
            // 200000-byte stream, a change at 110000 must change it and one at 50000 must not, so
            // large streams are only sampled.
            var small = new byte[90000];
            Assert.NotEqual(Signature(small), Signature(Changed(small, 50000)));

            var large = new byte[200000];
            Assert.NotEqual(Signature(large), Signature(Changed(large, 110000)));
            Assert.Equal(Signature(large), Signature(Changed(large, 50000)));

            // An 8 GB sparse file: its middle sample lies past what an int can hold.
            var path = Path.GetTempFileName();
            try
            {
                using (var s = new FileStream(path, FileMode.Open))
                {
                    // 1L << 33 is 8,589,934,592 bytes, and the byte written at 1L << 32 lies
                    // beyond int.MaxValue, 2,147,483,647.
                    s.SetLength(1L << 33);
                    var before = Utils.GetFileSignature(s);
                    s.Seek(1L << 32, SeekOrigin.Begin);
                    s.WriteByte(1);
                    Assert.NotEqual(before, Utils.GetFileSignature(s));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void VersionStringsComeFromThePackageVersion()
        {
            var version = Package.Current.Id.Version;
            Assert.Equal(version.ToString(4), Utils.GetVersionString());
            Assert.Equal("Version " + version.ToString(4), Utils.GetDisplayVersion());
            Assert.Equal(version.ToString(3), Utils.GetSemanticVersionString());
            Assert.Equal(version.Build.ToString(), Utils.GetBuildVersionString());
        }

        [Fact]
        public void MachineIdentityComesFromThisMachine()
        {
            Assert.Equal(Dns.GetHostName(), Utils.GetComputerDisplayName());
            var id = Utils.GetHardwareId();
            // The id must be uppercase hex byte pairs joined by hyphens, such as "0A-FF", and the
            // same on every call.
            Assert.Matches("^[0-9A-F]{2}(-[0-9A-F]{2})+$", id);
            Assert.Equal(id, Utils.GetHardwareId());
        }

        [Fact]
        public void NumbersParseInTheInvariantCulture()
        {
            // Comma thousands separators are accepted whatever the current culture, so "1,234.5"
            // gives 1234.5.
            Assert.Equal(1234.5, Utils.ParseDouble("1,234.5"));
            Assert.Equal(-1234, Utils.ParseInt("-1,234"));
            int i;
            Assert.False(Utils.TryParseInt("x", out i));
        }

        [Fact]
        public void HexRoundTrips()
        {
            var bytes = new byte[] { 0x00, 0x0a, 0x7f, 0xff };
            Assert.Equal("000a7fff", Utils.ConvertToBase16(bytes));
            Assert.Equal(bytes, Utils.ConvertFromBase16("000a7fff"));
            // Offset 1 and count 2 select 0x0a and 0x7f. The string overload converts the text's
            // bytes, 0x68 0x69 for "hi".
            Assert.Equal("0a7f", Utils.ConvertToBase16(bytes, 1, 2));
            Assert.Equal("6869", Utils.ConvertToBase16("hi"));
        }

        [Fact]
        public void HexRejectsOddLengthAndUppercase()
        {
            // An odd number of digits and uppercase digits both throw FormatException.
            Assert.Throws<FormatException>(() => Utils.ConvertFromBase16("abc"));
            Assert.Throws<FormatException>(() => Utils.ConvertFromBase16("0A"));
        }

        [Fact]
        public void RomanNumeralsFollowTheRules()
        {
            // MCMXCIV is 1000 + 900 + 90 + 4 = 1994, and lowercase is accepted. IIII, IC and VV
            // are rejected with null.
            Assert.Equal(1994, Utils.RomanToNumber("MCMXCIV"));
            Assert.Equal(14, Utils.RomanToNumber("xiv"));
            Assert.Null(Utils.RomanToNumber("IIII"));
            Assert.Null(Utils.RomanToNumber("IC"));
            Assert.Null(Utils.RomanToNumber("VV"));
            // Only IV is expected to become 4 here; XIV is left as it is.
            Assert.Equal("Part 4 and XIV", Utils.ReplaceRomanWithOrdinalNumerals("Part IV and XIV"));
        }

        [Fact]
        public void EmailNeedsAnAtSign()
        {
            Assert.True(Utils.EmailIsValid("someone@example.com"));
            Assert.False(Utils.EmailIsValid("someone.example.com"));
        }

        [Fact]
        public void PropertyChangedIsRaisedOncePerName()
        {
            var names = new List<string>();
            // The names are passed as params, and the handler must see each one once, in the order
            // given.
            Utils.FirePropertyChanged((sender, e) => names.Add(e.PropertyName), this, "Width", "Height");
            Assert.Equal(new[] { "Width", "Height" }, names);
        }

        [Fact]
        public void CopyStreamCopiesPastOneBuffer()
        {
            // 70000 random bytes are more than one buffer, and random content means a chunk copied
            // out of place would fail the comparison.
            var data = new byte[70000];
            Utils.Random.NextBytes(data);
            var to = new MemoryStream();
            Utils.CopyStream(new MemoryStream(data), to);
            Assert.Equal(data, to.ToArray());
        }
    }
}
