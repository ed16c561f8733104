using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Parses a hand history by the parser of its room: the one given, else the last one used when it can parse it,
    /// else the one ParserSelector finds.
    /// </summary>
    public class ParseHelper
    {
        /// <summary>
        /// The parser found last. Its CanParse is tried before ParserSelector searches again.
        /// </summary>
        private IHHParser lastParser;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandParseResult Parse(string hh, IList<string> strokes = null, Rooms? room = null)
        {
            return Parse(new StringBuilder(hh), strokes, room);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandParseResult Parse(StringBuilder hh, IList<string> strokes = null, Rooms? room = null)
        {
            try
            {
                if (strokes == null)
                    strokes = hh.GetStrokes();

                // A given room skips CanParse and leaves lastParser unchanged.
                if (room.HasValue)
                    return ParserSelector.GetParser(room.Value).Parse(hh, strokes);

                // Read once so the check and the parse use the same parser even if lastParser is
                // replaced in between.
                var last = lastParser;
                if (last != null && last.CanParse(hh, strokes))
                    return last.Clone().Parse(hh, strokes);

                var parser = ParserSelector.GetParser(hh, strokes);
                if (parser != null)
                {
                    lastParser = parser;
                    return parser.Clone().Parse(hh, strokes);
                }
            }
            catch (Exception e)
            {
                // Every failure inside, including one from the given room's parser, is rethrown
                // with the hand text.
                throw new HandParsingException("in Parse", hh?.ToString(), e);
            }

            // Reached only when no room was given and no parser accepts the text.
            throw new HandParsingException("No appropriate parser for the given hh", hh.ToString(), null);
        }

        /// <summary>
        /// The hand history that PartyPoker's table shows while the hand is played; null when it does not parse.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandParseResult ParsePartyPokerDynamicOrCatch(string hh)
        {
            try
            {
                var text = new StringBuilder(hh);
                return new PartyPokerParser(true).Parse(text, text.GetStrokes());
            }
            catch (Exception e)
            {
                // Failures are logged and turned into null, so callers check the result instead of
                // catching.
                LogSessions.Main.LogExceptionUnique("in ParseHelper.ParsePartyPokerDynamicOrCatch", e);
                return null;
            }
        }
    }
}
