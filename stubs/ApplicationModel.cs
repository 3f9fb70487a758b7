// Stands in for the Windows Runtime on machines that have none: the package is the running
// program, and its version is that of its entry assembly.
using System;
using System.Reflection;

namespace Windows.ApplicationModel
{
    public sealed class Package
    {
        public static Package Current { get; } = new Package();

        public PackageId Id { get; } = new PackageId();
    }

    public sealed class PackageId
    {
        public Version Version { get; } = Assembly.GetEntryAssembly().GetName().Version;
    }
}
