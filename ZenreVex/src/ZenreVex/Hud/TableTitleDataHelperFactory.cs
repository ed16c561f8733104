/*
 * Maps a room to the helper that turns a window title into TableTitleData. The helpers for five
 * rooms are static instances shared by every caller, while the PokerStars helper is fetched
 * through Workflow.Get on each call. A room that isn't mapped throws NotImplementedException, so
 * callers may pass only these six rooms.
 */
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public class TableTitleDataHelperFactory
    {
        private static readonly TableTitleDataHelperPAC titleDataHelperPAC = new TableTitleDataHelperPAC();
        private static readonly TableTitleParserIPoker tableTitleParserIPoker = new TableTitleParserIPoker();
        private static readonly TableTitleDataParserWinamax tableTitleDataParserWinamax = new TableTitleDataParserWinamax();
        private static readonly TableTitleDataHelperWPN tableTitleDataHelperWPN = new TableTitleDataHelperWPN();
        private static readonly TableTitleDataHelperMPN tableTitleDataHelperMPN = new TableTitleDataHelperMPN();

        public static ITableTitleDataHelper GeTableTitleDataHelper(Rooms room)
        {
            // Example: Rooms.Pacific returns the same TableTitleDataHelperPAC instance on every
            // call.
            return room switch
            {
                Rooms.PokerStars => global::Common.Workflow.Get<RemoteTitleHelperPSOnce>(),
                Rooms.Winamax => tableTitleDataParserWinamax,
                Rooms.Pacific => titleDataHelperPAC,
                Rooms.WinningPokerNetwork => tableTitleDataHelperWPN,
                Rooms.Microgaming => tableTitleDataHelperMPN,
                Rooms.IPoker => tableTitleParserIPoker,
                _ => throw new System.NotImplementedException(),
            };
        }
    }
}
