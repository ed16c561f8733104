/*
 * Reads a table title with one StringReader chain. It takes the trimmed text up to a '-' as the
 * table name and sets flags for cap, Omaha, fixed, pot limit and "Table " keywords. IsHoldem is
 * the inverse of IsOmaha.
 */
using System.Runtime.CompilerServices;
using ClientServerCommon;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Hud
{
    public class TableTitleDataHelperWPN : ITableTitleDataHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TableTitleData GetData(string tableTitle)
        {
            var res = new TableTitleData { TableTitle = tableTitle };
            // "Cap" is looked for before the name is read and "CAP" after it, so either spelling
            // sets IsCap.
            new StringReader(tableTitle)
                .On("Cap", r => res.IsCap = true)
                .ReadUntil('-', x => res.TableName = x.Trim())
                .On("CAP", r => res.IsCap = true)
                .On("Omaha", r => res.IsOmaha = true)
                .On("Fixed", r => res.IsLimit = true)
                .On("Pot Limit", r => res.IsPotLimit = true)
                .On("Table ", r => res.IsTourney = true);
            res.IsHoldem = !res.IsOmaha;

            return res;
        }
    }
}
