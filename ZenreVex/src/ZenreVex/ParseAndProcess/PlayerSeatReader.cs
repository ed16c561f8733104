using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Reads a seat stroke of the rooms that write it as "Seat 1: nickname (stack)", the stack with or without
    /// its currency and spaces: "( $1.50 )", "( $1.50 USD )", "(1.50€)", "(20000, 0€ bounty)".
    /// </summary>
    public class PlayerSeatReader : IPlayerSeatReader
    {
        /// <summary>
        /// Skip(5) passes "Seat ". The seat number must be present or .Value throws.
        /// </summary>
        public PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool readStacksize = true)
        {
            var result = new PlayerParsedData();
            result.SeatNmb = reader.Skip(5).ReadInt().Value;
            reader.SkipAfter(':').SkipSpaces();
            // The last '(' is used so a nickname that itself contains '(' stays whole.
            var bracket = reader.Stroke.LastIndexOf('(');
            // No bracket after the nickname start means the rest of the line is the nickname, with
            // no stack.
            if (bracket <= reader.Index)
            {
                result.Nickname = reader.ReadToEnd().Trim();
                return result;
            }
            result.Nickname = reader.ReadUntil(bracket).Trim();
            if (readStacksize)
                result.Stacksize = reader.Skip(1).ReadDouble();
            // Checked on the text left after the stack.
            if (reader.ContainsNext("sitting out") || reader.ContainsNext("out of hand"))
                result.IsSittingOut = true;
            return result;
        }
    }
}
