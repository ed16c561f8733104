namespace ClientServerCommon
{
    /// <summary>A packet the server sends in answer to a request.</summary>
    public abstract class ServerAnswerPacket
    {
    }
}
