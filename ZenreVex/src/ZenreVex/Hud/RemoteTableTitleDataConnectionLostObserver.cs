/*
 * Logs when the server connection is lost or restored during a remote table title request, and
 * names the title so each log line can be tied to its request.
 */
using ClientServerCommon;
using ZenreVex.Common;

namespace ZenreVex.Hud
{
    public partial class RemoteTableTitleDataConnectionLostObserver : IConnectionObserver
    {
        private readonly string _tableTitle;

        public void OnConnectionLost()
        {
            LogSessions.Hud.LogMessage($"Connection lost while  remote parsing of tableTitleData = {_tableTitle}");
        }

        public void OnReconnected()
        {
            LogSessions.Hud.LogMessage($"Reconnected while  remote parsing of tableTitleData = {_tableTitle}");
        }
    }
}
