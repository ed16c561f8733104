/*
 * Holds an IP address as text plus a port number. It is built from an IPEndPoint or parsed from
 * "address:port" text, and compared with an IPEndPoint by address text and port.
 */
using System;
using System.Net;
using System.Runtime.CompilerServices;

using Common;

namespace ZenreVex.Common
{
    public struct IPPort : IEquatable<IPEndPoint>
    {
        public string Ip;
        public int Port;

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IPPort(IPEndPoint endPoint)
        {
            Port = endPoint.Port;
            Ip = endPoint.Address.ToString();
        }

        #endregion

        #region Properties

        /// <summary>
        /// A default IPPort has Port 0 and a null Ip, so it counts as empty.
        /// </summary>
        public bool IsEmpty => Port == 0;

        /// <summary>
        /// This is a plain text prefix test on the address, and it throws if Ip is null.
        /// </summary>
        public bool IsLocalhost => Ip.StartsWith("127");

        #endregion

        /// <summary>
        /// Splits the text at the first colon, so "host:8080" gives Ip "host" and Port from "8080".
        /// Text with no colon makes IndexOf return -1, and Substring(0, -1) then throws.
        /// </summary>
        public static IPPort Parse(string ipPort)
        {
            var index = ipPort.IndexOf(":", StringComparison.Ordinal);
            var info = new IPPort();
            info.Ip = ipPort.Substring(0, index);
            info.Port = ipPort.Substring(index + 1, ipPort.Length - index - 1).ToInt();
            return info;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", Ip, Port);
        }

        public bool Equals(IPEndPoint endPoint)
        {
            if (endPoint == null) throw new ArgumentNullException("endPoint");
            return endPoint.Address.ToString() == Ip && endPoint.Port == Port;
        }
    }
}
