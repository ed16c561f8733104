/*
 * Describes one network connection: its local and remote endpoints, protocol and owning process
 * id. The Connects overloads tell whether a given source and destination pair belongs to this
 * connection, whichever direction the traffic flows. ToString writes all four fields separated by
 * spaces.
 */
using System;
using System.Net;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class LocalIPConnection
    {
        public IPPort LocalAddress;
        public IPPort OuterAddress;
        public NetworkProtocols Protocol;
        public int ProcessId;

        #region ConnectionChecks

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Connects(IPPort source, IPPort destination)
        {
            // With local L and outer O, both Connects(O, L) and Connects(L, O) return true, and
            // any other pair returns false. Here IPPort is compared to IPPort by value, which
            // checks both the Ip and the Port fields.
            if (LocalAddress.Equals(destination)) return OuterAddress.Equals(source);
            if (OuterAddress.Equals(destination)) return LocalAddress.Equals(source);
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Connects(IPEndPoint source, IPEndPoint destination)
        {
            // This overload uses IPPort.Equals(IPEndPoint), which throws ArgumentNullException
            // when either endpoint argument is null.
            if (LocalAddress.Equals(destination)) return OuterAddress.Equals(source);
            if (OuterAddress.Equals(destination)) return LocalAddress.Equals(source);
            return false;
        }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Возвращает строку, которая представляет текущий объект.
        /// </summary>
        /// <returns>
        /// Строка, представляющая текущий объект.
        /// </returns><filterpriority>2</filterpriority>
        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}",
                Protocol, LocalAddress, OuterAddress, ProcessId);
        }

        #endregion
    }
}
