namespace ZenreVex.Hud
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;

    using global::Common;

    using Gurock.SmartInspect;

    using ZenreVex.DataModel;
    using ZenreVex.Hud.Entities;
    using ZenreVex.Model;
    using ZenreVex.ParseAndProcess;
    using ZenreVex.Poker;
    using ZenreVex.Replayer;

    public class HudData
    {
        public Hand Hand;

        public TableHudManager TableHudManager;

        /// <summary>
        ///     Если true данный HudData ещё не был обработан в HudManager с момента его создания
        /// </summary>
        public bool IsInitialHandState;

        /// <summary>
        ///     Данные о Vilian на выставленном месте(для отображения рейровки)
        /// </summary>
        public PlayerInHand PlayerOnPrefferedSeat;

        /// <summary>
        ///     Id окна в котором находится стол, в котором произошли данные события
        /// </summary>
        public IntPtr TableHwnd;

        public string TableName;

        public GameTypeOption GameTypeOption;

        /// <summary>
        /// Throws if GameTypeOption has not been assigned yet.
        /// </summary>
        public GameType GameType => GameTypeOption.GameType;

        public HudProfile HudProfile;

        public List<PlayerDynamicDisplayData> PlayerDynamicDisplayDatas;

        public HandSources HandSource;

        public ReplayerViewModel ReplayerViewModel;

        /// <summary>
        ///     Прокси к текующему абузному попапу
        /// </summary>
        public PopupProxy HudPopupProxy;

        /// <summary>
        ///     Профиль абузного попапа
        /// </summary>
        public PopupProfile MainPopupProfile;

        /// <summary>
        ///     Styling texts on specific user stats
        /// </summary>
        public Dictionary<string, List<int>> PlayersHitedFilters;

        public bool IsEditorsPreview;

        public DynamicMessagesSequence DynamicMessage;

        public ShowdownHudInfo ShowdownHudInfo;

        /// <summary>
        /// Данная рука отображается в буфистате (эта рука не находится в стейтах, а взята из активной живой руки)
        /// Используется для того, чтобы включать и выключать буфстат по хоткею
        /// </summary>
        public List<string> PlayersInTableStatsMode;
        
        public void LogPlayerDynamicDisplayDatas(Session ses)
        {
            var context = new InspectorViewerContext();
            // A null list still writes an empty context to the session. Folded players are left
            // out of the log.
            PlayerDynamicDisplayDatas?.NotNull().Where(x => !x.IsFolded).ForEach(x => x.Log(context));
            ses.LogCustomContext("PlayerDynamicDisplayDatas", LogEntryType.Text, context);
        }

        /// <summary>
        /// Включен ли хотя бы один из режимов (таблица или не таблица)
        /// </summary>
        public bool IsInTableStatsMode(string nickname)
        {
            // && binds tighter than ||, so an anonymous table, or the player on the preferred
            // seat, counts as in stats mode regardless of the list or zoom. Hand must be non-null
            // because it is read even when the list is null.
            return PlayersInTableStatsMode != null && PlayersInTableStatsMode.Contains(nickname) && !Hand.IsZoom || Hand.IsAnonimousTable
                   || nickname == PlayerOnPrefferedSeat?.Nickname;
        }
    }
}
