/*
 * Reads a player from a WPN hand line: skips an optional leading '*' and seven more characters,
 * then matches known nicknames.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.ParseAndProcess
{
    public class WPNStrokesReader : StrokesReader
    {
        public WPNStrokesReader(IList<string> strokes, HandParseResult handParseResult) : base(strokes, handParseResult)
        {
        }

        public WPNStrokesReader(IList<string> strokes) : base(strokes)
        {
        }

        public override PlayerParsedData ReadPlayer()
        {
            if (Current.Next('*'))
                Current.Skip(1);

            Current.Skip(7);

            // The first match in PlayersSorted order wins; with none, the line rewinds and null is
            // returned.
            var result = PlayersSorted.FirstOrDefault(a => Current.Next(a.Nickname));
            if(result == null)
                Current.ReturnOnStart();

            return result;
        }
    }
}
