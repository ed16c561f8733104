/*
 * Keeps most-recent-first lists of selected players and alias ids, stored as protobuf members 1
 * and 2, behind a lazily loaded singleton. Each selection moves the item to the front and drops
 * the oldest entry once the list exceeds its cap.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using ProtoBuf;
using System.Linq;

namespace ZenreVex.Common
{
    [Serializable]
    [ProtoContract]
    public class ConfigPlayerDialog : SingleFileObject<ConfigPlayerDialog>
    {
        private static ConfigPlayerDialog instance;

        /// <summary>
        /// The first access builds an instance and loads the stored state through Load; later
        /// accesses reuse that instance.
        /// </summary>
        public static ConfigPlayerDialog I => instance ?? (instance = new ConfigPlayerDialog().Load());

        [ProtoMember(1)]
        public List<NicknameRoom> LastSelectedPlayers = new List<NicknameRoom>();

        /// <summary>
        /// Ids whose entity lookup yields null are dropped by NotNull, so this can hold fewer items
        /// than LastSelectedAliasIds.
        /// </summary>
        public IEnumerable<PlayerAlias> LastSelectedAliases =>
            LastSelectedAliasIds.Select(id => MultyEntityExtensions.GetEntity<PlayerAlias>(id)).NotNull();

        [ProtoMember(2)]
        public List<int> LastSelectedAliasIds = new List<int>();

        public const int MaxAliasesToKeep = 5;
        public const int MaxPlayersToKeep = 10;

        /// <summary>
        /// Example: ids [3,7,9,2,5]. Selecting 9 gives [9,3,7,2,5]. Selecting 4 instead gives
        /// [4,3,7,9,2,5], which RemoveLast trims back to five.
        /// </summary>
        public void OnAliasSelected(int aliasId)
        {
            LastSelectedAliasIds.RemoveIfExists(aliasId);
            LastSelectedAliasIds.Insert(0, aliasId);

            if (LastSelectedAliasIds.Count > MaxAliasesToKeep)
                LastSelectedAliasIds.RemoveLast();
        }

        /// <summary>
        /// Returns false when player is already first in <see cref="LastSelectedPlayers"></see>
        /// </summary>
        public bool OnPlayerSelected(NicknameRoom player)
        {
            if (object.Equals(LastSelectedPlayers.FirstOrDefault(), player))
                return false;

            LastSelectedPlayers.RemoveIfExists(player);
            LastSelectedPlayers.Insert(0, player);

            // Only one item is added per call, so removing a single last entry keeps the list at
            // MaxPlayersToKeep.
            if (LastSelectedPlayers.Count > MaxPlayersToKeep)
                LastSelectedPlayers.RemoveLast();

            return true;
        }
    }
}
