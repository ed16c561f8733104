/*
 * Picks a room-specific summary parser for a text and runs it, returning null when no parser
 * accepts the text. The parser that last matched is kept in a static field and tried first on
 * later calls, and the other parsers are tried in a fixed order only when it declines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Entities;

#pragma warning restore 1591

namespace ZenreVex.ParseAndProcess.Helpers
{
    public class TournamentSummaryParseHelper
    {
        /// <summary>
        /// When strokes is null, the text is split with GetStrokes; any exception from the parser
        /// is passed on to the caller.
        /// </summary>
        public static TournamentSummaryParseData Parse(string summaryText, List<string> strokes)
        {
            var parser = GetSummaryParser(summaryText);

            return parser?.Parse(strokes ?? summaryText.GetStrokes());
        }

        public static bool IsTournamentSummary(string fileName)
        {
            try
            {
                // Asks the cached parser first, then each known parser; any exception is logged
                // and treated as false.
                return (_parser != null && _parser.IsTournamentSummary(fileName))
                    || GetSummaryParsers().Any(x => x.IsTournamentSummary(fileName));
            }
            catch (Exception ex)
            {
                LogSessions.Import.LogExceptionUnique("in TournamentSummaryParseHelper.IsTournamentSummary", ex);
                return false;
            }
        }

        public static DateTime? ParseDateTime(string summaryText)
        {
            var parser = GetSummaryParser(summaryText);

            return parser?.ParseDateTime(summaryText);
        }

        /// <summary>
        /// Shared by all callers and replaced whenever a different parser matches.
        /// </summary>
        private static ITournamentSummaryParser _parser;

        private static ITournamentSummaryParser GetSummaryParser(string summaryText)
        {
            if (_parser != null && _parser.CanParse(summaryText))
                return _parser;

            foreach (var parser in GetSummaryParsers())
            {
                // The first parser whose CanParse accepts the text wins, so the order in
                // GetSummaryParsers decides ties.
                if (!parser.CanParse(summaryText)) continue;

                _parser = parser;
                return _parser;
            }

            return null;
        }

        private static IEnumerable<ITournamentSummaryParser> GetSummaryParsers()
        {
            // New parser instances are created on each enumeration, and enumeration stops at the
            // first match.
            yield return new PokerStarsSummaryParser();
            yield return new PacificSummaryParser();
            yield return new WinamaxSummaryParser();
            yield return new PokerTrackerSummaryParser();
        }

        /// <summary>
        /// Works like Parse but logs any failure, wrapped together with the summary text, and
        /// returns null instead of throwing.
        /// </summary>
        public static TournamentSummaryParseData ParseOrCatch(string summaryText, List<string> strokes = null)
        {
            try
            {
                return GetSummaryParser(summaryText)?.Parse(strokes ?? summaryText.GetStrokes());
            }
            catch (Exception ex)
            {
                LogSessions.Import.LogExceptionUnique("in TournamentSummaryParseHelper.ParseOrCatch", new HandParsingException("in TournamentSummaryParseHelper.ParseOrCatch", summaryText, ex));
            }

            return null;
        }
    }
}
