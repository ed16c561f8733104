using ClientServerCommon;

namespace ZenreVex
{
    /// <summary>Shows the user how the program's start goes: each step as it begins, and the server connection lost and back.</summary>
    public interface ILoadStatusObserver : IConnectionObserver
    {
        void OnStatusChanged(string status);
    }
}
