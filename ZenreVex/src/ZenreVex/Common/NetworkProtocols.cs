namespace ZenreVex.Common
{
    /// <summary>The transport protocol of a local connection (LocalIPConnection).</summary>
    public enum NetworkProtocols
    {
        /// <summary>
        /// The values are the transport protocols a local connection can use.
        /// </summary>
        Tcp,
        Udp
    }
}
