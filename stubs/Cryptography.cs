// Stands in for the Windows Runtime on machines that have none; the hashing is .NET's own.
using System;
using System.Security.Cryptography;
using Windows.Storage.Streams;

namespace Windows.Security.Cryptography
{
    public static class CryptographicBuffer
    {
        public static IBuffer CreateFromByteArray(byte[] value)
        {
            return new ByteBuffer((byte[])value.Clone());
        }

        /// <summary>
        /// Only buffers made by this stub's ByteBuffer work here; any other IBuffer throws
        /// InvalidCastException, whereas the Windows Runtime accepts any IBuffer.
        /// </summary>
        public static void CopyToByteArray(IBuffer buffer, out byte[] value)
        {
            value = (byte[])((ByteBuffer)buffer).Bytes.Clone();
        }
    }
}

namespace Windows.Security.Cryptography.Core
{
    public static class HashAlgorithmNames
    {
        public static string Sha1 { get { return "SHA1"; } }
        public static string Sha256 { get { return "SHA256"; } }
    }

    public sealed class HashAlgorithmProvider
    {
        private readonly HashAlgorithmName _name;

        private HashAlgorithmProvider(string name) { _name = new HashAlgorithmName(name); }

        public static HashAlgorithmProvider OpenAlgorithm(string algorithm)
        {
            return new HashAlgorithmProvider(algorithm);
        }

        public CryptographicHash CreateHash()
        {
            return new CryptographicHash(IncrementalHash.CreateHash(_name));
        }

        public IBuffer HashData(IBuffer data)
        {
            var hash = CreateHash();
            hash.Append(data);
            return hash.GetValueAndReset();
        }
    }

    public sealed class CryptographicHash
    {
        private readonly IncrementalHash _hash;

        internal CryptographicHash(IncrementalHash hash) { _hash = hash; }

        public void Append(IBuffer data)
        {
            _hash.AppendData(((ByteBuffer)data).Bytes);
        }

        public IBuffer GetValueAndReset()
        {
            return new ByteBuffer(_hash.GetHashAndReset());
        }
    }
}
