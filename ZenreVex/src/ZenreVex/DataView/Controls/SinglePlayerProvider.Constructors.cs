/*
 * Holds one nickname-and-room pair, given at construction, for the provider to use.
 */
using ZenreVex.Poker;

namespace ZenreVex.DataView.Controls
{
    public partial class SinglePlayerProvider
    {
        public SinglePlayerProvider(NicknameRoom nicknameRoom)
        {
            this.nicknameRoom = nicknameRoom;
        }
    }
}
