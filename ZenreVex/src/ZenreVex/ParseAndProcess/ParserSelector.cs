/*
 * Maps between rooms and hand-history parser instances. A parser is found either directly from a
 * Rooms value or by asking parsers in turn whether they accept the text. GetRoom is the inverse
 * lookup from a parser instance back to its room. Each lookup builds a new parser, so callers
 * never share state through this class.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class ParserSelector
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IHHParser GetParser(StringBuilder hh, IList<string> strokes, IHHParser firstParserToTest)
        {
            // Checks the likely candidate first, and falls back to full detection only when it
            // declines.
            if (firstParserToTest.CanParse(hh, strokes))
                return firstParserToTest;

            return GetParser(hh, strokes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IHHParser GetParser(Rooms room)
		{
			// Six rooms have a parser; every other value throws instead of returning null.
			switch (room)
			{
				case Rooms.PokerStars:
					return new PokerStarsParser();
				case Rooms.Pacific:
					return new PacificParser();
				case Rooms.PartyPoker:
					return new PartyPokerParser(false);
				case Rooms.IPoker:
					return new IPokerParser();
				case Rooms.Winamax:
					return new WinamaxParser();
				case Rooms.WinningPokerNetwork:
					return new WPNParser();
				default:
					throw new System.InvalidOperationException($"No parser for room {room}");
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rooms GetRoom(IHHParser parser)
        {
            // The is checks also match derived types, so the order of the tests matters if parsers
            // inherit from one another.
            if (parser is PokerStarsParser) return Rooms.PokerStars;
            if (parser is PacificParser) return Rooms.Pacific;
            if (parser is PartyPokerParser) return Rooms.PartyPoker;
            if (parser is IPokerParser) return Rooms.IPoker;
            if (parser is WinamaxParser) return Rooms.Winamax;
            if (parser is WPNParser) return Rooms.WinningPokerNetwork;

            // Reached for any parser type not listed above.
            throw new System.InvalidOperationException("No room for the given parser");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IHHParser GetParser(StringBuilder hh, IList<string> strokes)
        {
            IHHParser parser;
            // The first parser whose CanParse accepts wins, so if two parsers accept the same
            // text, moving one changes which one is chosen. Note that this order differs from the
            // switch above: IPoker is tried last.
            var pokerStarsParser = new PokerStarsParser();
            parser = pokerStarsParser;
            if (pokerStarsParser.CanParse(hh, strokes))
                return parser;

			var pacificParser = new PacificParser();
			parser = pacificParser;
			if (pacificParser.CanParse(hh, strokes))
				return parser;

            var partyPokerParser = new PartyPokerParser(false);
            parser = partyPokerParser;
            if (partyPokerParser.CanParse(hh, strokes))
                return parser;

            var winamax = new WinamaxParser();
            parser = winamax;
            if (winamax.CanParse(hh, strokes))
                return parser;

            var wpnParser = new WPNParser();
            parser = wpnParser;
            if (wpnParser.CanParse(hh, strokes))
                return parser;

            var ipoker = new IPokerParser();
            parser = ipoker;
            if (ipoker.CanParse(hh, strokes))
                return parser;

            // Null rather than an exception; ParseLight turns this into a HandParsingException.
            return null;
        }
    }
}
