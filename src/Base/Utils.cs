using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Windows.ApplicationModel;
using Windows.Networking;
using Windows.Networking.Connectivity;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.Core;
using Windows.Storage.Streams;
using Windows.System.Profile;

namespace Base
{
    /// <summary>
    /// General helpers for parsing, hashing, hex conversion, version strings and Roman numerals.
    /// </summary>
    public static class Utils
    {
        public static string GetHardwareId()
        {
            // The id is specific to this package, and each byte is rendered as two hex digits
            // joined by dashes, e.g. "0A-1B-FF".
            var token = HardwareIdentification.GetPackageSpecificToken(null);
            var hardwareId = token.Id;
            var dataReader = DataReader.FromBuffer(hardwareId);
            var bytes = new byte[hardwareId.Length];
            dataReader.ReadBytes(bytes);
            return BitConverter.ToString(bytes);
        }

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static int EpochNow
        {
            get
            {
                // Whole seconds since 1970 UTC, truncated; the int cast overflows in 2038.
                return (int)(DateTime.UtcNow - UnixEpoch).TotalSeconds;
            }
        }

        public static double ParseDouble(string s)
        {
            // InvariantCulture makes "1,234.5" parse the same on every device locale;
            // NumberStyles.Number accepts thousands separators and a sign but no exponent.
            return Double.Parse(s, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        public static int ParseInt(string s)
        {
            return Int32.Parse(s, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        public static long ParseLong(string s)
        {
            return Int64.Parse(s, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        public static byte[] SHA256(string str)
        {
            var objAlgProv = HashAlgorithmProvider.OpenAlgorithm(HashAlgorithmNames.Sha256);
            var objHash = objAlgProv.CreateHash();
            objHash.Append(CryptographicBuffer.CreateFromByteArray(Encoding.UTF8.GetBytes(str)));

            byte[] hash;
            CryptographicBuffer.CopyToByteArray(objHash.GetValueAndReset(), out hash);
            return hash;
        }

        public static bool TryParseDouble(string s, out double d)
        {
            return Double.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d);
        }

        public static bool TryParseInt(string s, out int d)
        {
            return Int32.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d);
        }

        public static bool TryParseLong(string s, out long d)
        {
            return Int64.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d);
        }

        private enum RomanDigit
        {
            I = 1,
            V = 5,
            X = 10,
            L = 50,
            C = 100,
            D = 500,
            M = 1000
        }

        /// <summary>
        /// Replaces standalone Roman numerals 1 to 9 with digits, e.g. "Part IV" becomes "Part 4".
        /// Letters or digits on either side block a match, so "IVY" or "XIV" are left alone.
        /// </summary>
        public static string ReplaceRomanWithOrdinalNumerals(string input)
        {
            // "(?<![A-Za-z0-9])(I[VX]|VI{0,3}|V|I{1,3})(?![A-Za-z0-9])"
            //
            // Only match roman numerals < 10
            //
            // (?<![A-Za-z0-9])      Assert this isn't a number or latin character
            // (                     [Capture group]
            //   (
            //      I[VX]           Any roman number starting with I and then one of the given characters
            //   )
            //   |                  [OR]
            //   (
            //      VI{0,3}         Any roman number starting with V and then 0,1,2, or 3 more 'I's
            //   )
            //   |
            //   (
            //      V               Just a 'V'
            //   )    
            //   |
            //   (
            //      I{1,3}          One to three 'I's
            //   )
            // )
            // (?![A-Za-z0-9])      Assert this isn't a number or latin character
            var matches = Regex.Matches(input, @"(?<![A-Za-z0-9])(I[VX]|VI{0,3}|V|I{1,3})(?![A-Za-z0-9])");
            
            // Replace all the matches, starting from the end so that the loop's index doesn't shift
            for (int i = matches.Count - 1; i >= 0; i--)
            {
                var match = matches[i];
                if (match.Success && match.Groups.Count == 2 && match.Groups[1].Length > 0)
                {
                    var roman = match.Groups[1];
                    var num = RomanToNumber(roman.Value);
                    if (num != null)
                        input = input
                            .Remove(roman.Index, roman.Length)
                            .Insert(roman.Index, num.ToString());
                }
            }

            return input;
        }

        /// <summary>
        /// Returns the value of a Roman numeral, or null if any rule fails; every exception is
        /// caught and becomes null. "N" stands for zero.
        /// </summary>
        public static int? RomanToNumber(string roman)
        {
            try
            {
                roman = roman.ToUpper().Trim();

                if (roman == "N") return 0;

                // The symbols V, L, D are never repeated.
                if (roman.Split('V').Length > 2 || roman.Split('L').Length > 2 || roman.Split('D').Length > 2)
                    throw new System.ArgumentException("Rule 4");

                // RULE 1. 	The symbols I, X, C, and M can be repeated three times in succession, but no more. (They may appear more than 
                // 		three times if they appear in non-successive positions, e.g., XXXIX.)
                int count = 1;
                char lastc = 'Z';
                foreach (char c in roman)
                {
                    if ("IVXLCDM".IndexOf(c) == -1)
                        throw new System.ArgumentException("Invalid numeral");

                    if (c == lastc)
                    {
                        count++;
                        // A fourth successive repeat is rejected, so "IIII" fails while "XXXIX"
                        // passes.
                        if (count == 4)
                            throw new System.ArgumentException("Rule 1");
                    }
                    else
                    {
                        count = 1;
                        lastc = c;
                    }
                }

                // RULE 3: 	One I can be subtracted from V and X only. X can be subtracted from L and C only. C can be subtracted 
                // 		from D and M only. V, L and D can never be subtracted.
                    
                int pos = 0, cur = 0;
                var digits = new List<int>();
                // lastN caps the next digit value; after a subtractive pair it becomes the
                // subtracted digit minus one, so "IXI" or "XCX" is rejected.
                int lastN = 1000;
                while (pos < roman.Length)
                {
                    var c = roman[pos];
                    cur = (int)Enum.Parse(typeof(RomanDigit), c.ToString());

                    if (cur > lastN) // Rule 3: Subtracted digits: Digits that precede a digit gt them: I, X, C only before V, X; X, L; C, D, M respectively
                        throw new System.ArgumentException("Rule 3");

                    int next = 0;
                    if ((pos + 1) < roman.Length)
                    {
                        var nextc = roman[pos + 1];
                        next = (int)Enum.Parse(typeof(RomanDigit), nextc.ToString());

                        if (next > cur)
                        {
                            if (("IXC").IndexOf(c) == -1 || // (Rule 3) Only I, X or C can be subtracted
                                next > cur * 10 || // (Rule 3) Only I can be subtracted from V, X from L and C from M
                                roman.Split(c).Length > 3) // Rule 1 (Most repeats) Subtracted digits should not appear more than 3 times
                                throw new System.ArgumentException("Rule 3");

                            // The pair is collapsed into one value, e.g. "XC" adds 90 and pos
                            // skips past the C.
                            lastN = cur - 1;
                            cur = next - cur;
                            pos++; // Skip next digit
                        }
                    }

                    digits.Add(cur);
                    pos++;
                }

                // RULE 5. 	Numbers must be written according to rule 4, but that rule leaves much room for the composition of 
                //          arithmetic expressions whose value exceeds 4,999. To avoid this, it is important to add one rule 
                //          of thumb. IC, ID, or XM are invalid expressions. Restated, IC should be XCIX, ID should be CDI, 
                //          XM should be MCMX. CCM would be 1,200, but DCCC would be 800.
                for (int i = 0; i < digits.Count - 1; i++)
                    if (digits[i] < digits[i + 1])
                        throw new System.ArgumentException("Rule 5");

                int sum = 0;
                foreach (int v in digits) sum += v;
                return sum;
            }
            catch { return null; }
        }

        /// <summary>
        /// Returns a SHA-1 over the stream content plus its 8-byte length. Streams under 96 KB are
        /// hashed whole; larger ones use 32 KB from the start, the middle and the end. Returns null
        /// if the stream ends early. The stream must be seekable.
        /// </summary>
        public static byte[] GetFileSignature(Stream s)
        {
            // The fast version of the signature uses a 32KB chunk from the start,
            // the middle and the end of the file.  Naturally this is not ideal - when redundant data
            // is placed throughout the file (as in virtual hard disks)
            // hash collisions happen relatively easily, but it's good enough.

            // Smaller files are hashed whole.
            const int chunkSize = 32768;  // a 32KB chunk at a time for the given sections.
            long l = s.Length;

            byte[] buf;
            int offset;

            if (l < 3 * chunkSize)
            {
                // The extra 8 bytes hold the length, so two files with equal samples but different
                // sizes hash differently.
                buf = new byte[l + 8];
                var filled = 0;
                offset = 0;
                s.Seek(0, SeekOrigin.Begin);

                while (filled != l)
                {
                    // Read may return fewer bytes than asked, so each section is read in a loop
                    // until it is full.
                    var br = s.Read(buf, offset + filled, (int)l - filled);
                    if(br == 0)
                        return null;

                    filled += br;
                }

                offset = (int)l;
            }
            else
            {
                buf = new byte[chunkSize * 3 + 8];

                // first pass
                var filled = 0;
                offset = 0;
                s.Seek(0, SeekOrigin.Begin);
                do
                {
                    var br = s.Read(buf, offset + filled, chunkSize - filled);
                    if (br == 0)
                        return null;

                    filled += br;
                } while (filled != chunkSize);

                offset = chunkSize;

                // second pass
                filled = 0;
                s.Seek(l / 2, SeekOrigin.Begin);
                do
                {
                    var br = s.Read(buf, offset + filled, chunkSize - filled);
                    if (br == 0)
                        return null;

                    filled += br;
                } while (filled != chunkSize);

                offset = chunkSize * 2;

                // third pass
                filled = 0;
                // The last 32 KB may overlap the middle sample when the file is just over 96 KB;
                // this is fine, since the result only has to be consistent.
                s.Seek(-chunkSize, SeekOrigin.End);
                do
                {
                    var br = s.Read(buf, offset + filled, chunkSize - filled);
                    if (br == 0)
                        return null;

                    filled += br;
                } while (filled != chunkSize);

                offset = chunkSize * 3;
            }

            // BitConverter uses machine byte order, so signatures match only across machines with
            // the same endianness.
            Array.Copy(BitConverter.GetBytes(l), 0, buf, offset, 8);

            var b = CryptographicBuffer.CreateFromByteArray(buf);
            var prov = HashAlgorithmProvider.OpenAlgorithm(HashAlgorithmNames.Sha1);
            var newbuf = prov.HashData(b);
            byte[] retval;
            CryptographicBuffer.CopyToByteArray(newbuf, out retval);
            return retval;
        }

        public static byte[] Sha1(byte[] input)
        {
            var b = CryptographicBuffer.CreateFromByteArray(input);
            var prov = HashAlgorithmProvider.OpenAlgorithm(HashAlgorithmNames.Sha1);
            var newbuf = prov.HashData(b);
            byte[] retval;
            CryptographicBuffer.CopyToByteArray(newbuf, out retval);
            return retval;
        }

        public static void FirePropertyChanged(PropertyChangedEventHandler ev, object sender, params string[] props)
        {
            // Raises one PropertyChanged event per name, in the order given; a null handler does
            // nothing.
            if(ev != null)
                foreach (var p in props)
                    ev(sender, new PropertyChangedEventArgs(p));
        }

        public static void CopyStream(Stream from, Stream to)
        {
            var buf = new byte[32768];
            while (true)
            {
                var n = from.Read(buf, 0, buf.Length);
                // Copies until Read returns 0; neither stream is flushed or closed.
                if (n <= 0)
                    break;

                to.Write(buf, 0, n);
            }
        }

        public static string UrlEncode(string p)
        {
            return System.Net.WebUtility.UrlEncode(p);
        }

        public static string GetVersionString()
        {
            var version = Package.Current.Id.Version;
            return string.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
        }

        public static string GetDisplayVersion()
        {
            var version = Package.Current.Id.Version;
            return string.Format("Version {0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
        }

        public static string GetSemanticVersionString()
        {
            var version = Package.Current.Id.Version;
            return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
        }

        public static string GetBuildVersionString()
        {
            var version = Package.Current.Id.Version;
            return version.Build.ToString();
        }

        public static string GetComputerDisplayName()
        {
            var hostnames = NetworkInformation.GetHostNames();
            // Takes the first host name that contains ".local" and drops that text, e.g.
            // "mypc.local" gives "mypc"; without one, the first host name as it is.
            var host = hostnames.FirstOrDefault(name => name.DisplayName.Contains(".local")) ?? hostnames.FirstOrDefault();
            var name = host?.DisplayName.Replace(".local", String.Empty);
            return name;
        }

        public static bool EmailIsValid(string emailAddress)
        {
            // The regex is built lazily on first use and reused afterwards.
            if (__valid_email_regex == null)
            {
                string pattern = @"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$";
                __valid_email_regex = new Regex(pattern, RegexOptions.IgnoreCase);
            }
            return __valid_email_regex.IsMatch(emailAddress);
        }

        /// <summary>
        /// Seeded from clock ticks; instances created in the same tick share a sequence.
        /// </summary>
        public static readonly Random Random = new Random((int)DateTime.Now.Ticks);
        private static Regex __valid_email_regex = null;

        public static byte[] ConvertFromBase16(string s)
        {
            // Accepts only lowercase hex with an even length, e.g. "0a1f" gives {0x0A, 0x1F}; "0A"
            // throws FormatException.
            if (s.Length % 2 != 0)
                throw new FormatException();
            var bytes = new byte[s.Length / 2];
            for (var i = 0; i < s.Length; i += 2)
            {
                byte b;
                switch (s[i])
                {
                    case '0': b = 0; break;
                    case '1': b = 1 * 16; break;
                    case '2': b = 2 * 16; break;
                    case '3': b = 3 * 16; break;
                    case '4': b = 4 * 16; break;
                    case '5': b = 5 * 16; break;
                    case '6': b = 6 * 16; break;
                    case '7': b = 7 * 16; break;
                    case '8': b = 8 * 16; break;
                    case '9': b = 9 * 16; break;
                    case 'a': b = 10 * 16; break;
                    case 'b': b = 11 * 16; break;
                    case 'c': b = 12 * 16; break;
                    case 'd': b = 13 * 16; break;
                    case 'e': b = 14 * 16; break;
                    case 'f': b = 15 * 16; break;
                    default: throw new FormatException();
                }

                switch (s[i + 1])
                {
                    case '0': b |= 0; break;
                    case '1': b |= 1; break;
                    case '2': b |= 2; break;
                    case '3': b |= 3; break;
                    case '4': b |= 4; break;
                    case '5': b |= 5; break;
                    case '6': b |= 6; break;
                    case '7': b |= 7; break;
                    case '8': b |= 8; break;
                    case '9': b |= 9; break;
                    case 'a': b |= 10; break;
                    case 'b': b |= 11; break;
                    case 'c': b |= 12; break;
                    case 'd': b |= 13; break;
                    case 'e': b |= 14; break;
                    case 'f': b |= 15; break;
                    default: throw new FormatException();
                }

                bytes[i / 2] = b;
            }
            return bytes;
        }

        public static string ConvertToBase16(string p)
        {
            return ConvertToBase16(Encoding.UTF8.GetBytes(p));
        }

        /// <summary>
        /// Writes count bytes starting at off as lowercase hex; the range must lie within p.
        /// </summary>
        public static string ConvertToBase16(byte[] p, int off, int count)
        {
            var bld = new StringBuilder();
            for (var i = off; i < off + count; i++)
            {
                var b = p[i];
                var hi = (b >> 4) & 0xF;
                var lo = (b >> 0) & 0xF;
                bld.Append("0123456789abcdef"[hi]);
                bld.Append("0123456789abcdef"[lo]);
            }
            return bld.ToString();
        }

        public static string ConvertToBase16(byte[] p)
        {
            var bld = new StringBuilder();
            foreach (var b in p)
            {
                var hi = (b >> 4) & 0xF;
                var lo = (b >> 0) & 0xF;
                bld.Append("0123456789abcdef"[hi]);
                bld.Append("0123456789abcdef"[lo]);
            }
            return bld.ToString();
        }
    }
}
