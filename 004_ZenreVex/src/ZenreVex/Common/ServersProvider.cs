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
                if (_serverInfo is null)
                    _serverInfo = ServerInfo.Parse(File.ReadAllLines("servers.txt").First(x => !String.IsNullOrWhiteSpace(x)));

                return _serverInfo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _serverInfo = value;
        }
    }
}
