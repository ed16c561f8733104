using Microsoft.Win32;

namespace CalsaLia
{
    /// <summary>
    /// The installed .NET Framework 4.x, from the release number its setup writes in the registry.
    /// </summary>
    public static class DotNetVersionHelper
    {
        private const string NdpFullKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\";

        /// <summary>The release number of .NET Framework 4.5.2, the last one before 4.6 and its release candidate.</summary>
        private const int Net452Release = 379893;

        /// <summary>
        /// True when .NET Framework 4.6 (from its release candidate on) or a later one is installed.
        /// </summary>
        public static bool Is46RCOrHigher()
        {
            // Any release number above 4.5.2's counts as 4.6 or later.
            return GetRelease() > Net452Release;
        }

        private static int GetRelease()
        {
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (var ndpKey = baseKey.OpenSubKey(NdpFullKey))
            {
                // A missing key, or a Release value that is not an integer, gives 0, which reads
                // as older than 4.6.
                return ndpKey?.GetValue("Release") is int release ? release : 0;
            }
        }
    }
}
