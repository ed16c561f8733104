/*
 * Supplies the server address and a hand-sharing site URL from text files in the working
 * directory. The server entry is parsed once and then cached, while HandSite rereads its file on
 * every access.
 */
using ClientServerCommon;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex
{
    public class ServersProvider
    {
        public static ServerInfo _serverInfo = null;

        public static ServerInfo ServerInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // File.ReadAllLines throws if servers.txt is missing, and First throws
                // InvalidOperationException if every line is blank; neither is caught here.
                if (_serverInfo is null)
                    _serverInfo = ServerInfo.Parse(File.ReadAllLines("servers.txt").First(x => !String.IsNullOrWhiteSpace(x)));

                return _serverInfo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _serverInfo = value;
        }

        /// <summary>The product's hand-sharing site, as the first line of handsite.txt gives it ("http://host:port"); without one, the product's own.</summary>
        public static string HandSite =>
            (File.Exists("handsite.txt") ? File.ReadAllLines("handsite.txt").FirstOrDefault(x => !String.IsNullOrWhiteSpace(x))?.Trim() : null)
            ?? "http://calsalia.example";
    }
}
