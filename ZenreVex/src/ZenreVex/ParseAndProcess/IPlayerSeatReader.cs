/*
 * Reads one player's seat data from a Parsers.StringReader; the stack size is read unless
 * readStacksize is false.
 */
using System.IO;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public interface IPlayerSeatReader
    {
        PlayerParsedData ReadPlayerOnSeat(Parsers.StringReader reader, bool readStacksize = true);
    }
}
