// Stands in for the Windows Runtime on machines that have none: there is no device, so the token
// is a hash of this machine's name and the running program's name, the same on every call.
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Windows.Security.Cryptography;
using Windows.Storage.Streams;

namespace Windows.System.Profile
{
    public static class HardwareIdentification
    {
        public static HardwareToken GetPackageSpecificToken(IBuffer nonce)
        {
            var identity = Environment.MachineName + "/" + Assembly.GetEntryAssembly().GetName().Name;
            return new HardwareToken(CryptographicBuffer.CreateFromByteArray(SHA256.HashData(Encoding.UTF8.GetBytes(identity))));
        }
    }

    public sealed class HardwareToken
    {
        internal HardwareToken(IBuffer id) { Id = id; }

        public IBuffer Id { get; private set; }
    }
}
