// Stands in for the Windows Runtime on machines that have none: this machine's names are its
// host name and its "<host>.local" name.
using System.Collections.Generic;
using System.Net;

namespace Windows.Networking
{
    public sealed class HostName
    {
        public HostName(string hostName) { DisplayName = hostName; }

        public string DisplayName { get; private set; }
    }
}

namespace Windows.Networking.Connectivity
{
    public static class NetworkInformation
    {
        public static IReadOnlyList<HostName> GetHostNames()
        {
            var host = Dns.GetHostName();
            return new[] { new HostName(host), new HostName(host + ".local") };
        }
    }
}
