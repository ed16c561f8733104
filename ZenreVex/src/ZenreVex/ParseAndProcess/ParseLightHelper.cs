/*
 * Static entry points that pick a hand-history parser and run its light parse. The caller may give
 * a room, which fixes the parser, or leave it out, which makes the code detect one. The OrCatch
 * variants log any exception and return null, while ParseLight wraps failures in a
 * HandParsingException. The text is split into strokes at most once per call, and that same list
 * is passed to detection and parsing.
 */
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
    public class ParseLightHelper
    {
        /// <summary>
        /// Shared across all callers; it holds the last parser found by detection so the next hand
        /// from the same room skips the full search.
        /// </summary>
        public static IHHParser LastParser;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandLightParseResult ParseLight(StringBuilder hh, Rooms room, List<string> strokes = null)
        {
            return ParserSelector.GetParser(room).LightParse(hh, strokes ?? hh.GetStrokes());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandLightParseResult ParseLightOrCatch(string hh, Rooms room, List<string> strokes = null)
        {
            return ParseLightOrCatch(new StringBuilder(hh), room, strokes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandLightParseResult ParseLightOrCatch(StringBuilder hh, Rooms room, List<string> strokes = null)
        {
            try
            {
                // An unknown room makes GetParser throw, which lands in the catch below like any
                // parse failure.
                return ParserSelector.GetParser(room).LightParse(hh, strokes ?? hh.GetStrokes());
            }
            catch (Exception e)
            {
                // Only the room goes into the message; the hand text itself is not logged here.
                LogSessions.Main.LogExceptionUnique($"in ParseLightOrCatch by room = {room}", e);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandLightParseResult ParseLightOrCatch(string hh, List<string> strokes = null, Rooms? room = null)
        {
            return ParseLightOrCatch(new StringBuilder(hh), strokes, room);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandLightParseResult ParseLightOrCatch(StringBuilder hh, List<string> strokes = null, Rooms? room = null)
        {
            try
            {
                // Any HandParsingException raised inside ParseLight, including the no-parser case,
                // is caught here and becomes a null result.
                return ParseLight(hh, strokes, room);
            }
            catch (Exception e)
            {
                LogSessions.Main.LogExceptionUnique($"in ParseLightOrCatch", e);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandLightParseResult ParseLight(StringBuilder hh, List<string> strokes = null, Rooms? room = null)
        {
			try
			{
				// A known room skips detection entirely and does not touch LastParser.
				if (room.HasValue)
					return ParserSelector.GetParser(room.Value).LightParse(hh, strokes ?? hh.GetStrokes());

				// Split once so CanParse and LightParse below share the same list.
				if (strokes == null)
					strokes = hh.GetStrokes(); //do not compute this twice

				//try to use LastParser
				if (LastParser != null && LastParser.CanParse(hh, strokes))
					return LastParser.Clone().LightParse(hh, strokes);

				// Full detection creates fresh parsers in a fixed order; a null result means no
				// parser accepted the text.
				var parser = ParserSelector.GetParser(hh, strokes);
				if (parser != null)
				{
					LastParser = parser;
					return parser.LightParse(hh, strokes);
				}
			}
			catch (Exception e)
			{
				// Wraps any failure from detection or parsing together with the hand text.
				throw new HandParsingException("in ParseLight", hh?.ToString(), e);
			}

			// Reached only when detection returned null; it sits outside the try, so it is not
			// wrapped a second time.
			var text = hh.ToString();
			throw new HandParsingException("No appropriate parser for the given hh", text, null);
        }
    }
}
