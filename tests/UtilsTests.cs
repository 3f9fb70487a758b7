using System;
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
        // J8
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

        private static byte[] Changed(byte[] data, int index)
        {
            var copy = (byte[])data.Clone();
            copy[index] ^= 1;
            return copy;
        }

        [Fact]
        public void FileSignatureHashesSmallStreamsWholeAndSamplesLargeOnes()
        {
            var small = new byte[90000];
            Assert.NotEqual(Signature(small), Signature(Changed(small, 50000)));

            var large = new byte[200000];
            Assert.NotEqual(Signature(large), Signature(Changed(large, 110000)));
            Assert.Equal(Signature(large), Signature(Changed(large, 50000)));
        }

        // J11
        [Fact]
        public void VersionStringsComeFromThePackageVersion()
        {
            var version = Package.Current.Id.Version;
            Assert.Equal(version.ToString(4), Utils.GetVersionString());
            Assert.Equal("Version " + version.ToString(4), Utils.GetDisplayVersion());
            Assert.Equal(version.ToString(3), Utils.GetSemanticVersionString());
            Assert.Equal(version.Build.ToString(), Utils.GetBuildVersionString());
        }

        // J12
        [Fact]
        public void MachineIdentityComesFromThisMachine()
        {
            Assert.Equal(Dns.GetHostName(), Utils.GetComputerDisplayName());
            var id = Utils.GetHardwareId();
            Assert.Matches("^[0-9A-F]{2}(-[0-9A-F]{2})+$", id);
            Assert.Equal(id, Utils.GetHardwareId());
        }
    }
}
