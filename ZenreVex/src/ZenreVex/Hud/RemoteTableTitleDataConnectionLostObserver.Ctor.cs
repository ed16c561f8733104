namespace ZenreVex.Hud
{
    public partial class RemoteTableTitleDataConnectionLostObserver
    {
        /// <param name="tableTitle">the title whose data is asked of the server, named in the log lines</param>
        public RemoteTableTitleDataConnectionLostObserver(string tableTitle)
        {
            // Only used to name the title in the connection log lines.
            _tableTitle = tableTitle;
        }
    }
}
