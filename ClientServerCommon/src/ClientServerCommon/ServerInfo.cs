using System;
using System.Globalization;

namespace ClientServerCommon
{
    /// <summary>
    /// The product server's address, as a line of servers.txt gives it: "host:port[:fileRequestPort]"
    /// (the port of packets, and the one of update files).
    /// </summary>
    public class ServerInfo
    {
        public string ServerIp { get; set; }

        public int Port { get; set; }

        public int FileRequestPort { get; set; }

        public static ServerInfo Parse(string line)
        {
            // "host:8000:8001" gives ports 8000 and 8001, and "host:8000" gives FileRequestPort 0.
            // int.Parse throws on a port that is no number or overflows an int.
            string[] parts = line.Trim().Split(':');
            if (parts.Length < 2 || parts.Length > 3)
                throw new FormatException($"A server is \"host:port[:fileRequestPort]\", not \"{line}\"");
            return new ServerInfo
            {
                ServerIp = parts[0].Trim(),
                Port = int.Parse(parts[1], CultureInfo.InvariantCulture),
                FileRequestPort = parts.Length > 2 ? int.Parse(parts[2], CultureInfo.InvariantCulture) : 0
            };
        }
    }
}
