using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// What a popup, HUD or report view shows of one player: his statistics, the stat data of the cell being shown,
    /// the hand at the table, his notes.
    /// </summary>
    public class StatisticsViewData
    {
        public PlayerStatisticsData Psd { get; set; }

        /// <summary>Hands of the player in the game type shown.</summary>
        public int HandsCount { get; set; }

        public GameTypeStatData GameTypeStatData { get; set; }

        /// <summary>The data of the one filter a cell shows (set on a copy made per cell).</summary>
        public StatData StatData { get; set; }

        public GameTypeOption GameTypeOption { get; set; }

        /// <summary>The hand at the table the view belongs to, null outside a table.</summary>
        public Hand CurrentHand { get; set; }

        public PlayerInHand PlayerInHand { get; set; }

        public PlayerDynamicDisplayData PlayerDynamicDisplayData { get; set; }

        public List<NoteGroup> NoteGroups { get; set; }

        public PlayerNotes PlayerNotes { get; set; }

        /// <summary>Ids of the filters the player has notes on.</summary>
        public HashSet<int> FilterIdsWithNotes { get; set; }

        /// <summary>
        /// When Psd is null this is default(NicknameRoom), so neither Player nor Nickname
        /// dereferences a missing Psd.
        /// </summary>
        public NicknameRoom Player => Psd?.Player ?? default(NicknameRoom);

        public string Nickname => Player.Nickname;

        /// <summary>Whether the player counts as a regular in the hand at the table (a fish outside a table).</summary>
        public bool IsReg => PlayerInHand != null && PlayerInHand.IsReg;

        /// <summary>
        /// A shallow copy: Psd, the hand, the lists and the sets stay shared. Only reassigning a
        /// property, as WithStatData does, stays private to the copy.
        /// </summary>
        public StatisticsViewData Clone()
        {
            return (StatisticsViewData)MemberwiseClone();
        }

        /// <summary>
        /// Changes this instance. Call it on a Clone, as the stats table does, so the other cells
        /// keep their StatData.
        /// </summary>
        public StatisticsViewData WithStatData(StatData statData)
        {
            StatData = statData;
            return this;
        }
    }
}
