namespace ClientServerCommon
{
    /// <summary>A packet the server answers with a TAnswer.</summary>
    public interface IRequestClientPacket<TAnswer> : IClientPacket
    {
    }
}
