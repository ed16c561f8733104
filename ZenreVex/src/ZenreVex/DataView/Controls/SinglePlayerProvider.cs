/*
 * Supplies a player list holding exactly one entry, the stored nickname-room pair, to
 * IPlayersProvider consumers.
 */
using ZenreVex.Common;
using ZenreVex.Poker;
using System.Collections.Generic;

namespace ZenreVex.DataView.Controls
{
    public partial class SinglePlayerProvider : IPlayersProvider
    {
        private readonly NicknameRoom nicknameRoom;

        public IEnumerable<NicknameRoom> GetPlayers()
        {
            yield return this.nicknameRoom;
        }
    }
}
