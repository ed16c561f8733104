/*
 * Two focused-player providers. One holds a fixed nickname and the other holds a players provider.
 * Each constructor only stores its argument.
 */
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView.HandList
{
    public partial class SingleFocusedPlayerProvider
    {
        public SingleFocusedPlayerProvider(NicknameRoom nickname)
        {
            _nickname = nickname;
        }
    }

    public partial class FirstHitePlayerProvider
    {
        public FirstHitePlayerProvider(IPlayersProvider iPlayersProvider)
        {
            _iPlayersProvider = iPlayersProvider;
        }
    }
}
