using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public class ColorMarkersRepository : KeyValueRepository<NicknameRoom, PlayerColorMarker>
    {
    }
}
