/*
 * Declares only contracts plus one data struct, with no logic of its own: observer callbacks that
 * receive progress or navigation notifications, state providers exposing read-only flags and an
 * update event, and service interfaces for dialogs, report storage and displaying a hand history
 * string. Implementations supply all behavior, and nothing here enforces an order of calls.
 */
namespace ZenreVex.PopupHudEditor {
    public interface IAddTable {
        void AddTable(int columns, int rows);
    }
    public interface IMassCloneDialogService {
        /// <summary>
        /// The MassCloneDialogResult returned here has the same type that IMassCloneable.MassClone
        /// takes, together with a parent object and a MassCloneHelper.
        /// </summary>
        MassCloneDialogResult ShowDialog(System.Collections.Generic.List<int> filters);
    }
    public interface IMassCloneable {
        global::Common.ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper);
    }
    public interface IResizableCellContent {
        ZenreVex.Common.RectViewModel ResizingContainerBounds { get; set; }
        StatsTableCellViewModel ParentCell { get; set; }
        ZenreVex.Common.RectViewModel HighlightingRectBounds { get; set; }
        void SetParentCell(StatsTableCellViewModel vell);
    }
    /// <summary>
    /// One observer handles both cases for the same T: a bare custom value, or a Template wrapping
    /// that type.
    /// </summary>
    public interface ITemplatedEntityDialogObserver<T> {
        void OnApplyCustomEntityExecute(T customValue);
        void OnApplyTemplateExecute(ZenreVex.Model.Template<T> template);
    }
}
namespace ZenreVex.RangeResearch {
    public interface IRangeReportBuildObserver {
        void OnFindingPlayersStarted();
        void OnFindingPlayersCompleted();
        void OnFindingPlayerProcessed();
        void OnPlayerFound();
        void OnSavingStarted();
        void OnSavingCompleted();
        void OnLoadingDataStarted();
        void OnPlayersDataLoaded();
        void OnLoadingDataCompleted();
        void OnCalculatingStatsStarted();
        void OnCalculatingStatsCompleted();
        /// <summary>
        /// Reports case and opportunity counts as two separate ints.
        /// </summary>
        void OnStatCaseOppsFound(int cases, int opps);
        /// <summary>
        /// HandsToProcess is write-only while HandsProcessed can be read and written, so a caller
        /// can set a total and separately track progress.
        /// </summary>
        int HandsToProcess { set; }
        int HandsProcessed { get; set; }
    }
    public interface IRangeResearchDbService {
        void SaveReport(RangeReportResult result);
        /// <summary>
        /// The observer passed here is the IReportLoadingObserver declared below, whose single
        /// callback takes no arguments.
        /// </summary>
        RangeReportResultData GetReportData(int reportId, int gameTypeOptionId, ZenreVex.RangeResearch.IReportLoadingObserver observer);
        bool HasData(int reportId);
        void DeleteReport(int reportId);
        RangeReportResultHeader GetReportHeader(int reportId);
        System.Collections.Generic.IEnumerable<RangeReportResultHeader> GetAllReportHeaders();
        void ClearReportsData();
        void SaveReportHeader(RangeReportResultHeader header);
    }
    public interface IReportLoadingObserver {
        void OnPlayerDataLoaded();
    }
}
namespace ZenreVex.Replayer {
    public interface IReplayerHandListNavigationObserver {
        void OnPreviousHand();
        void OnNextHand();
    }
    public interface IReplayerHandListNavigationStateProvider {
        bool IsNextHandAvailable { get; }
        bool IsPreviousHandAvailable { get; }
    }
    public interface IReplayerHandNavigationObserver {
        void OnNextAction();
        void OnPreviousAction();
        void OnSwitchStreet(ZenreVex.Poker.Streets street);
        void OnReset();
        void OnSkipToEnd();
    }
    public interface IReplayerHandNavigationStateProvider {
        ZenreVex.Poker.Streets CurrentStreet { get; }
        bool IsNextActionAvailable { get; }
        bool IsPreviousActionAvailable { get; }
        ZenreVex.Poker.Streets LastStreet { get; }
        /// <summary>
        /// StateUpdated carries no arguments, so subscribers must re-read CurrentStreet, LastStreet
        /// and the availability flags from the provider.
        /// </summary>
        event System.Action StateUpdated;
    }
    public interface IShowHandHistoryService {
        /// <summary>
        /// When omitted, topMost is false.
        /// </summary>
        void ShowHandHistory(string hh, bool topMost = false);
    }
}
namespace ZenreVex.Replayer.Chips {
    /// <summary>
    /// As a struct with public fields, a ReplayerChip is copied on assignment, so changing a copy's
    /// Value or FileName leaves the original unchanged.
    /// </summary>
    public struct ReplayerChip {
        public double Value;
        public string FileName;
    }
}
