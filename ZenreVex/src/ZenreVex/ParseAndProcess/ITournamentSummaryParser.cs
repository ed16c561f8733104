/*
 * Recognises tournament summaries by file name or text, parses a summary from its lines, and
 * extracts its date, which may be null.
 */
using System.Collections.Generic;
using ZenreVex.ParseAndProcess.Entities;

namespace ZenreVex.ParseAndProcess
{
    public interface ITournamentSummaryParser
    {
        bool IsTournamentSummary(string fileName);

        bool CanParse(string text);

        TournamentSummaryParseData Parse(List<string> strokes);

        System.DateTime? ParseDateTime(string summaryText);
    }
}
