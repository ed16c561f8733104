/*
 * Converter kinds numbered from 1, each carrying a Name attribute with its text name.
 */
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    public enum HhConverters
    {
        [Name("PlanetConverter")]
        PlanetConverter = 1,

        [Name("KingsConverter")]
        KingsConverter = 2,

        [Name("PokerMaster Private Converter")]
        PokerMasterPrivateConverter = 3,
    }
}
