namespace ZenreVex.DataView
{
    /// <summary>Told when the hand data part of a report filter changes.</summary>
    public interface IReportHandDataFilterChangedObserver
    {
        /// <summary>
        /// Receives the hand data filter after the change.
        /// </summary>
        void OnReportHandDataFilterChanged(ReportHandDataFilter filter);
    }

    /// <summary>Told when the tournament part of a report filter changes.</summary>
    public interface ITournamentFilterChangedObserver
    {
        /// <summary>
        /// Receives the tournament filter after the change.
        /// </summary>
        void OnTournamentFilterChanged(TournamentInfoFilter filter);
    }
}
