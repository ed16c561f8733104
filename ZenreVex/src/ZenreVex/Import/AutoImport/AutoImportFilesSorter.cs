/*
 * Orders auto-import file paths so that tournament summary files, recognised from the bare file
 * name, come after all other files. Files within the same group keep ordinal path order.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.ParseAndProcess.Helpers;

namespace ZenreVex.Import.AutoImport
{
    public class AutoImportFilesSorter : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            var xIsTournamentSummary = TournamentSummaryParseHelper.IsTournamentSummary(FileHelper.GetJustFileName(x));
            var yIsTournamentSummary = TournamentSummaryParseHelper.IsTournamentSummary(FileHelper.GetJustFileName(y));
            if (xIsTournamentSummary == yIsTournamentSummary)
                return string.CompareOrdinal(x, y);
            // Here x is a summary and y is not, so x sorts later.
            if (xIsTournamentSummary)
                return 1;
            return -1;
        }
    }
}
