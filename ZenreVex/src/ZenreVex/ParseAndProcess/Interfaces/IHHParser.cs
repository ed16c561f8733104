/*
 * CanParse checks hand text with its lines, Parse and LightParse give full or light results, and
 * Clone returns another parser instance.
 */
using System.Collections.Generic;
using System.Text;

namespace ZenreVex.ParseAndProcess.Interfaces
{
    public interface IHHParser
    {
        bool CanParse(StringBuilder hh, IList<string> strokes);

        HandParseResult Parse(StringBuilder hh, IList<string> strokes);


        HandLightParseResult LightParse(StringBuilder hh, IList<string> strokes);


        IHHParser Clone();
    }
}
