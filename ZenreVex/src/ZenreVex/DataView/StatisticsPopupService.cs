/*
 * Opens a player's main statistics popup. ShowMainPopup resolves the player's statistics, notes,
 * game type and popup profile, and fills in the context's mode flags and any missing event
 * aggregators. It then either activates an already open main popup for the same player or closes
 * the other players' popups, builds a StatisticsViewData and hands it to ManualPopupHelper.
 * ReopenMainPopup closes a player's open main popup and opens it again with another profile,
 * restoring the screen position.
 */
using System.Linq;
using System.Windows;
using ZenreVex.Config;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Hud;

namespace ZenreVex.DataView
{
    public class StatisticsPopupService
    {
        /// <summary>
        /// These are resolved from Workflow once, when the class is first used, and are shared by
        /// every call.
        /// </summary>
        private static PsdCache                    psdCache          = Workflow.Get<PsdCache>();
        private static TablesPsdCache              tablesPsdCache    = Workflow.Get<TablesPsdCache>();
        private static PlayerNotesProvider         playerNotesCache  = Workflow.Get<PlayerNotesProvider>();
        private static IProfileForGametypeProvider profileProvider   = Workflow.Get<IProfileForGametypeProvider>();
            
        public void ShowPopupEditorPreview()
        {
        }

        public static void ReopenMainPopup(MainPopupViewModel mainPopupViewModel, GameTypeOption gameType, int profileId, bool isHerosStatisticsMode = false)
        {
            // The profile and hero-mode changes are made on a clone of the existing context rather
            // than on the view model's own context.
            var clonedContext = mainPopupViewModel.Context.Clone();
            clonedContext.PopupProfile = MultyEntityExtensions.GetEntity<PopupProfile>(profileId);

            clonedContext.IsHerosStatisticsMode = isHerosStatisticsMode;
            var currentWindow = AppWindowsHelper.FindWindow(x => PopupHelper.GetIsMainPopup(x) && PopupHelper.GetPlayer(x).Equals(mainPopupViewModel.Data.Player));
            // The position is read before Close so that the replacement window can be placed where
            // the old one was.
            Point point = new Point(currentWindow.Left, currentWindow.Top);
            currentWindow.Close();
            var newWindow = ShowMainPopup(mainPopupViewModel.Nickname, mainPopupViewModel.Data.Player.Room, gameType, clonedContext);
            // No repositioning happens when ShowMainPopup returned null (blank nickname or no
            // popup profile) or when the old window sat at (0,0).
            if (newWindow != null && point != new Point())
            {
                newWindow.Left = point.X;
                newWindow.Top = point.Y;
            }
        }

        public static Window ShowMainPopup(string nickname, Rooms room, GameTypeOption gameType, StatisticsViewContext context, Hand currentHand = null, PlayerStatisticsData psd = null, bool closeOtherPopupOnPlayer = false)
        {
            // A blank nickname shows a dialog and opens no window.
            if (string.IsNullOrWhiteSpace(nickname))
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog("Undefined player nickname");
                return null;
            }

            var player = nickname.ToNicknameRoom(room);
            // Precedence: a psd passed in wins; in table-stats mode the context's TablePsd is
            // used, or an empty one for this player; otherwise the cached statistics are used.
            if (psd == null)
                psd = context.IsTableStatsMode ? (context.TablePsd ?? new PlayerStatisticsData { Player = player }) : psdCache.GetItem(player);
            var notes = playerNotesCache.GetNotes(player);
            // Game type fallback chain: the argument, then the game type holding the player's
            // major share of hands, then the first configured one, then a default instance.
            var gt = gameType ?? (ConfigGameTypes.I.FindGameType(psd.GetMajorGameTypeId()) ?? ConfigGameTypes.I.FirstGameType ?? new GameTypeOption());
            context.IsMainPopup = true;
            context.IsAssignedPopup = false;
            context.IsStatsPopup = false;
            // A profile already set on the context takes priority over the game type's profile.
            context.PopupProfile = context.PopupProfile ?? gt.PopupProfile;
            // The room's configured hero name is tried first, then the global hero name list.
            if (context.IsHerosStatisticsMode)
                context.HeroPlayer = (ConfigRooms.I.GetHeroname(room) ?? ConfigHeronames.I.GetHeroname(room)).ToNicknameRoom(room);

            // With no profile, the first stored PopupProfile is used; if the repository is empty,
            // no popup is opened.
            if (context.PopupProfile == null)
            {
                LogSessions.Main.LogWarning("StatosticsPopupService.ShowMainPopup: No PopupProfile for gametype = " + gt);
                context.PopupProfile = Workflow.Get<Repository<PopupProfile>>().ListObjects.FirstOrDefault();
                if (context.PopupProfile == null)
                    return null;
            }

            // Aggregators already present on the context are kept; only missing ones are created.
            context.FilterStatDataEventAggregator = context.FilterStatDataEventAggregator ?? new FiltersDataChangedEventAggregator();
            context.DisplayDataEventAggregator = context.DisplayDataEventAggregator ?? new DisplayDataChangedEventAggregator();
            context.BadgeActivatedEventAggregator = context.BadgeActivatedEventAggregator ?? new PlayerBadgeActivatedEventAggregator();
            context.BadgeDeactivatedEventAggregator = context.BadgeDeactivatedEventAggregator ?? new PlayerBadgeDeactivatedEventAggregator();
            context.ExpressionEventAggregator = context.ExpressionEventAggregator ?? new ExpressionStatChangedEventAggregator();

            // A main popup for another player, or any main popup when closeOtherPopupOnPlayer is
            // set, is handed to CloseIfNotPinned. The first popup already showing this player is
            // activated and returned immediately, so main popups later in the list are left
            // untouched and no new data is built.
            foreach (Window w in Application.Current.Windows)
            {
                if (PopupHelper.GetIsMainPopup(w))
                    if (!PopupHelper.GetPlayer(w).Equals(player) || closeOtherPopupOnPlayer)
                        PinableWindowHelper.CloseIfNotPinned(w);
                    else
                    {
                        w.Activate();
                        return w;
                    }
            }

            // In heroes mode the hand count and game type data come from the hero-specific getters
            // for gt.Id.
            var data = new StatisticsViewData
            {
                CurrentHand = currentHand,
                GameTypeOption = gt,
                Psd = psd,
                HandsCount = context.IsHerosStatisticsMode ? psd.GetHerosHandsCount(gt.Id) : psd.GetHandsCount(gt.Id),
                GameTypeStatData = context.IsHerosStatisticsMode ? psd.GetHerosGameTypeDataFull(gt.Id) : psd.GetGameTypeDataFull(gt.Id),
                PlayerNotes = notes,
                FilterIdsWithNotes = notes.GetFilterIdsWithNotes()
            };

            return ManualPopupHelper.OpenMainPopup(data, context, context.PopupProfile, 0);
        }
    }
}
