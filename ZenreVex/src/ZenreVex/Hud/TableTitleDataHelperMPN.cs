/*
 * Fills a TableTitleData from a table title by flagging keywords and then cutting out the table
 * name. The flags come from one StringReader chain of On calls, IsHoldem is the inverse of
 * IsOmaha, and the way the name is cut depends on whether "Table " marked the title as a
 * tournament.
 */
using System.Runtime.CompilerServices;
using ClientServerCommon;
using Common;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Hud
{
    public class TableTitleDataHelperMPN : ITableTitleDataHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TableTitleData GetData(string tableTitle)
        {
            var res = new TableTitleData { TableTitle = tableTitle };

            // Each On sets its flag when its text is found; "Blaze" is what sets IsZoom.
            new StringReader(tableTitle)
                .On("Cap", r => res.IsCap = true)
                .On("Omaha", r => res.IsOmaha = true)
                .On("Fixed", r => res.IsLimit = true)
                .On("Pot Limit", r => res.IsPotLimit = true)
                .On("Table ", r => res.IsTourney = true)
                .On("Blaze", r => res.IsZoom = true);
            res.IsHoldem = !res.IsOmaha;
            // Tournament names are the text after the last '-'. For others, the reader jumps to
            // the second-to-last '-', skips it and reads to the next one, so "X - Main - 6 Max"
            // gives "Main".
            res.TableName = res.IsTourney
                ? tableTitle.FromLastToEnd("-").Trim()
                : new StringReader(tableTitle).SkipTo(tableTitle.LastIndexOf('-', tableTitle.LastIndexOf('-') - 1)).Skip(1)
                    .ReadUntil('-').Trim();

            return res;
        }
    }
}
