namespace ClientServerCommon
{
    /// <summary>Told when the connection with the server is lost and when it is back.</summary>
    public interface IConnectionObserver
    {
        void OnConnectionLost();

        void OnReconnected();
    }
}
