using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public partial class ColorMarkersRepository : KeyValueRepository<NicknameRoom, PlayerColorMarker>
    {
    }
}
