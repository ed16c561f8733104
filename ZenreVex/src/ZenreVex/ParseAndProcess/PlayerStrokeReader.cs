/*
 * Gives a chainable reader over one player's line. Each method takes the next value from the
 * shared StringReader and passes it to a callback or stores it on the player, the player's
 * tournament info or the hand result, then returns itself. The reader is positional, so calls must
 * follow the order of the fields in the text, with Skip or MoveAfter over the words in between.
 */
using System;

using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;


namespace ZenreVex.ParseAndProcess
{
    public partial class PlayerStrokeReader
    {
        public readonly PlayerParsedData Player;

        private readonly StringReader reader;
        public StringReader Reader => reader;

        public PlayerStrokeReader Skip(int count)
        {
            reader.Skip(count);
            return this;
        }

        public PlayerStrokeReader ReadDouble(Action<double> action)
        {
            action(reader.ReadDouble());
            return this;
        }

        public PlayerStrokeReader ReadCard(Action<Card> action)
        {
            action(reader.ReadCard());
            return this;
        }

        public PlayerStrokeReader MoveAfter(string s)
        {
            reader.SkipAfter(s);
            return this;
        }

        /// <summary>
        /// Adds to the amount already stored, so several wins on one player sum, e.g. 10 and 4 give
        /// 14. The reader moves past the marker first.
        /// </summary>
        public PlayerStrokeReader ReadPotWonAtSdAfter(string s)
        {
            var val = Player.PotWonAtSd;
            double val2 = MoveAfter(s).Reader.ReadDouble();
            Player.PotWonAtSd = val + val2;
            return this;
        }

        /// <summary>
        /// Same as above, but reads from the current position.
        /// </summary>
        public PlayerStrokeReader ReadPotWonAtSd()
        {
            var val = Player.PotWonAtSd;
            double val2 = Reader.ReadDouble();
            Player.PotWonAtSd = val + val2;
            return this;
        }

        /// <summary>
        /// The amount is stored for the whole hand, so a later read replaces it. Only the player
        /// gets the big-blind flag.
        /// </summary>
        public PlayerStrokeReader ReadBBAmount()
        {
            reader.HandParseResult.BBAmount = Reader.ReadDouble();
            Player.PostedBigBlind = true;
            return this;
        }

        public PlayerStrokeReader ReadSBAmount()
        {
            // Like the big blind: the amount is hand-wide and the player is flagged.
            reader.HandParseResult.SBAmount = Reader.ReadDouble();
            Player.PostedSmallBlind = true;
            return this;
        }

        public PlayerStrokeReader ReadAnte()
        {
            // Sets the hand-wide ante and marks nothing on the player.
            reader.HandParseResult.Ante = Reader.ReadDouble();
            return this;
        }

        public PlayerStrokeReader ReadReturnedBet()
        {
            Player.ReturnedBet = Reader.ReadDouble();
            return this;
        }

        public PlayerStrokeReader ReadTournamentPlace()
        {
            // Reading a place also marks the player as out of the tournament.
            Player.TournamentInfo.Place = reader.ReadInt();
            Player.TournamentInfo.LeftTournament = true;
            return this;
        }

        public PlayerStrokeReader ReadPrize()
        {
            Player.TournamentInfo.AddPrize(reader.ReadDouble());
            return this;
        }

        public PlayerStrokeReader ReadBounty()
        {
            Player.TournamentInfo.AddBounty(reader.ReadDouble());
            return this;
        }

        public  override string ToString()
        {
            // Shows the text of the underlying reader.
            return reader.ToString();
        }
    }
}
