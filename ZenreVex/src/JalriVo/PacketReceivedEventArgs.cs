using System;
using System.Net;

namespace JalriVo
{
    /// <summary>
    /// A TCP packet read from the PokerMaster client's connection: where it comes from and goes to, and its data.
    /// </summary>
    public class PacketReceivedEventArgs : EventArgs
    {
        public IPAddress IPSource;
        public IPEndPoint Source;
        public IPAddress IPDestination;
        public IPEndPoint Destination;
        public byte[] Data;
    }

    /// <summary>
    /// The two ends of a connection; one log session is kept for each.
    /// </summary>
    public struct SourceDestination : IEquatable<SourceDestination>
    {
        public readonly IPAddress IPSource;
        public readonly int PortSource;
        public readonly IPAddress IPDestination;
        public readonly int PortDestination;

        public SourceDestination(IPAddress ipSource, int portSource, IPAddress ipDestination, int portDestination)
        {
            IPSource = ipSource;
            PortSource = portSource;
            IPDestination = ipDestination;
            PortDestination = portDestination;
        }

        /// <summary>
        /// Direction counts: A to B and B to A are different keys.
        /// </summary>
        public bool Equals(SourceDestination other)
        {
            // Equals(object, object) makes two null addresses equal.
            return Equals(IPSource, other.IPSource) && PortSource == other.PortSource &&
                   Equals(IPDestination, other.IPDestination) && PortDestination == other.PortDestination;
        }

        public override bool Equals(object obj) => obj is SourceDestination other && Equals(other);

        public override int GetHashCode()
        {
            // Null addresses count as 0; equal keys always give equal hashes, as a dictionary key
            // needs.
            return ((IPSource?.GetHashCode() ?? 0) * 397 ^ PortSource) * 397 ^ (IPDestination?.GetHashCode() ?? 0) * 31 ^ PortDestination;
        }
    }
}
