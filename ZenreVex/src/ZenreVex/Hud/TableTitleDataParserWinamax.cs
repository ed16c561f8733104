/*
 * Takes the table name from the trimmed text before a '/' and sets IsOmaha and IsTourney when the
 * title holds "Omaha" or "Tournament". Unlike the other title helpers, it never sets IsHoldem, cap
 * or limit flags.
 */
using System.Runtime.CompilerServices;
using ClientServerCommon;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Hud
{
    public class TableTitleDataParserWinamax : ITableTitleDataHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TableTitleData GetData(string tableTitle)
        {
            var res = new TableTitleData { TableTitle = tableTitle };
            new StringReader(tableTitle)
                .ReadUntil('/', x => res.TableName = x.Trim())
                .On("Omaha", x => res.IsOmaha = true)
                .On("Tournament", x => res.IsTourney = true);
            return res;
        }
    }
}
