/*
 * Recovers a big-blind poster who is missing from the seat list, using the first "posts big blind"
 * line it meets when the base reader finds no player there. It builds a player whose nickname is
 * the text before that phrase, seats them after the small-blind poster, and adds them to both the
 * sorted player list and the hand result. A flag keeps this to one player per reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
    public class PacificStrokesReader : StrokesReader
    {
        private bool bigBlindPosterAdded = false;

        public PacificStrokesReader(IList<string> strokes, HandParseResult handParseResult) : base(strokes,
            handParseResult)
        {
        }

        public PacificStrokesReader(IList<string> strokes) : base(strokes)
        {
        }

        public override PlayerParsedData ReadPlayer()
        {
            PlayerParsedData parsed = base.ReadPlayer();
            if (parsed != null || bigBlindPosterAdded ||
                CurrentStroke.IndexOf("posts big blind", StringComparison.Ordinal) == -1)
                return parsed;

            bigBlindPosterAdded = true;
            HandParseResult.BBPosterFoundPacificProxy = true;

            PlayerParsedData player = new PlayerParsedData
            {
                Nickname = CurrentStroke.Substring(0,
                    CurrentStroke.IndexOf("posts big blind", StringComparison.Ordinal) - 1).Trim(),
                Stacksize = HandParseResult.BBAmount.Value * 100
            };

            // Takes the seat after the small-blind poster and wraps to 1 past the table size: a
            // small blind on seat 6 at a 6-seat table gives 7, so seat 1. An unknown size counts
            // as 10.
            var seatNmb = PlayersSorted.First(x => x.PostedSmallBlind == true).SeatNmb + 1;
            if (seatNmb > (HandParseResult.TableSize ?? 10)) seatNmb = 1;
            player.SeatNmb = seatNmb;
            player.PostedBigBlind = true;
            PlayersSorted.Add(player);
            // Keeps longer nicknames first, the same order the base list uses.
            PlayersSorted.SortBy(x => -x.Nickname.Length);

            HandParseResult.PlayersParseData.Add(player);
            HandParseResult.PlayersParseData.SortBy(x => x.SeatNmb);

            Current.SkipTo(player.Nickname.Length);
            return player;
        }
    }
}
