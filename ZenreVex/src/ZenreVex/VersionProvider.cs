/*
 * Reports the running client's version, taken from the product version of CalsaLia.exe in the
 * current directory, and compares it with the newest version sent by the server. The VersionInfo
 * setter stores that newest version and copies the parsed local version's four parts into static
 * fields. IsHigherOrEqual reads those fields, which stay zero until the setter runs.
 */
#region using

using System;
using System.Diagnostics;
using System.Net.Sockets;
using Common;
using Gurock.SmartInspect;
using ClientServerCommon;
using Common;
using ZenreVex;

#endregion

namespace ZenreVex
{
    public static class VersionProvider
    {
        public static string NewestVersion;

        public static string VersionString => FileVersionInfo.GetVersionInfo(Environment.CurrentDirectory + "\\CalsaLia.exe").ProductVersion;

        /// <summary>
        /// True while no newest version has arrived; otherwise an exact string match is needed.
        /// </summary>
        public static bool IsUpToDate => NewestVersion == null || VersionString == NewestVersion;

        public static int FirstVersionNumber;
        public static int SecondVersionNumber;
        public static int ThirdVersionNumber;
        public static int FourthVersionNumber;

        private static ClientVersionInfo version;

        public static ClientVersionInfo Version => version = version ?? ClientVersionInfo.Parse(VersionString);

        public static VersionInfo VersionInfo
        {
            set
            {
                NewestVersion = value.CurrentVersion;

                FirstVersionNumber = Version.Main;
                SecondVersionNumber = Version.Major;
                ThirdVersionNumber = Version.Minor;
                FourthVersionNumber = Version.Fix;
            }
        }

        public static bool IsHigherOrEqual(int first, int second, int third, int forth)
        {
            if (FirstVersionNumber != first)
            {
                return FirstVersionNumber > first;
            }

            if (SecondVersionNumber != second)
            {
                return SecondVersionNumber > second;
            }

            if (ThirdVersionNumber != third)
            {
                return ThirdVersionNumber > third;
            }

            return FourthVersionNumber >= forth;
        }

        public static string GetUserFriendlyVersion(string version)
        {
            if (!version.EndsWith(".0")) return version;
            return version.Substring(0, version.Length - 2);
        }
    }
}
