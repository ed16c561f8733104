/*
 * Holds one hand's per-player filter results, finding each record by nickname and room and
 * creating it on first use.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    public class BuildStatsHandData
    {
        public List<PlayerCheckData> PlayerDatas = new List<PlayerCheckData>();
        public Hand Hand;

        /// <summary>
        /// Hand must be set before the first creation, because the new record copies its GameType.
        /// </summary>
        public PlayerCheckData GetOrCreate(string nickname, Rooms room)
        {
            var playerCheckData = PlayerDatas.FirstOrDefault(x => x.Player.Nickname == nickname && x.Player.Room == room);
            if (playerCheckData == null)
            {
                PlayerDatas.Add(playerCheckData = new PlayerCheckData {Player = new NicknameRoom {Nickname = nickname, Room = room}, GameType = Hand.GameType});
            }

            return playerCheckData;
        }
    }
}
