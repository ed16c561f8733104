namespace ClientServerCommon
{
    /// <summary>A packet the client sends; the sender fills in its header when it is not set.</summary>
    public interface IClientPacket
    {
        /// <summary>
        /// Every packet shown maps this to its protobuf field 1.
        /// </summary>
        ClientPacketHeader Header { get; set; }
    }
}
