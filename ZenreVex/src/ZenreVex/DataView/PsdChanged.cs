/*
 * Declares a Prism composite presentation event. Its payload groups a player, the game type and
 * game type option, the ids of changed filters, statistics data, check data and a hand.
 */
using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.DataView
{
    public class PsdChanged : CompositePresentationEvent<PsdChangedEventArgs>
    {

    }

    public class PsdChangedEventArgs
    {
        public NicknameRoom Player;
        public GameType GameType;
        public ZenreVex.Model.GameTypeOption GameTypeOption;
        /// <summary>
        /// Ids of the filters that changed with this notification.
        /// </summary>
        public List<int> ChangedFiltersIds;
        public PlayerStatisticsData Psd;
        public PlayerCheckData PlayerCheckData;
        public Hand Hand;
    }
}
