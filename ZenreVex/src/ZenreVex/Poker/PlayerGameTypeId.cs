/*
 * Pairs a NicknameRoom player with a game type id; as a struct, default equality compares both
 * fields.
 */
namespace ZenreVex.Poker
{
    public struct PlayerGameTypeId
    {
        public NicknameRoom Player;
        public int GameTypeId;
    }
}
