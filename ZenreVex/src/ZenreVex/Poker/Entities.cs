/*
 * Extension methods that convert poker seats and betting streets between enum values and text
 * codes, and answer ordering questions about them. Positions is handled as a bit-flag enum with
 * one bit per seat, so a seat is moved by shifting, indexed by its bit number and combined into
 * masks. The text helpers walk those bits to print a set of seats as a list or as ranges. Position
 * checks compare raw integer values, with a lower value treated as a seat that acts later, and
 * treat straddle and heads-up play as special cases. The street helpers map Streets to and from
 * short codes, JalriVo.Street and HandStage, and step one street forward or back.
 */
using System;
using System.Runtime.CompilerServices;
using System.Linq;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Seat masks and conversions; each Positions value used here is a single bit, so sets of seats
    /// are built with | and tested with Intersect or Overlaps.
    /// </summary>
    public static class PositionExtensions
    {
        /// <summary>
        /// Every seat bit, including Straddle; the masks below are subsets of this one.
        /// </summary>
        public const Positions AllPositions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
        public const Positions AllPositionsExceptStraddle = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
        public const Positions EarlyPositions = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2;
        /// <summary>
        /// Straddle counts as a blind here, next to SB and BB.
        /// </summary>
        public const Positions Blinds = Positions.Straddle | Positions.SB | Positions.BB;
        public const Positions BtnCo = Positions.CO | Positions.BTN;
        public const Positions AllExceptBB = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Positions ToPosition(this string str)
        {
            // Matching ignores case, so "btn" and "Btn" both give BTN; any text not listed,
            // including "Straddle" spelled another way, throws.
            switch (str.ToUpper())
            {
                case "UTG": return Positions.UTG;
                case "UTG1": return Positions.UTG1;
                case "UTG2": return Positions.UTG2;
                case "MP": return Positions.MP;
                case "MP1": return Positions.MP1;
                case "MP2": return Positions.MP2;
                case "CO": return Positions.CO;
                case "BTN": return Positions.BTN;
                case "SB": return Positions.SB;
                case "BB": return Positions.BB;
                case "STRADDLE": return Positions.Straddle;
                default: throw new ArgumentException($"ToPosition: {str}");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DistanceToBtn(this Positions pos)
        {
            // Straddle shares UTG's distance; a value that is not a single listed seat, such as a
            // combined mask, throws.
            switch (pos)
            {
                case Positions.BTN: return 0;
                case Positions.CO: return 1;
                case Positions.MP2: return 2;
                case Positions.MP1: return 3;
                case Positions.MP: return 4;
                case Positions.UTG2: return 5;
                case Positions.UTG1: return 6;
                case Positions.UTG: return 7;
                case Positions.Straddle: return 7;
                case Positions.SB: return 9;
                case Positions.BB: return 8;
                default: throw new NotImplementedException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToPosAbbr(this Positions pos)
        {
            switch (pos)
            {
                case Positions.UTG: return "UTG";
                case Positions.UTG1: return "UTG1";
                case Positions.UTG2: return "UTG2";
                case Positions.MP: return "MP";
                case Positions.MP1: return "MP1";
                case Positions.MP2: return "MP2";
                case Positions.CO: return "CO";
                case Positions.BTN: return "BTN";
                case Positions.SB: return "SB";
                case Positions.BB: return "BB";
                case Positions.Straddle: return "Straddle";
                // Combined masks and None give null rather than throwing, which GetDescription
                // relies on when it prints single bits.
                default: return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToPosAbbr(this Positions pos, int tableSize)
        {
            // && binds tighter than ||, so only MP1 and MP2 at tables of six or fewer seats are
            // renamed; every other case uses the plain abbreviation.
            if (pos != Positions.MP1 && pos != Positions.MP2 || tableSize > 6)
                return pos.ToPosAbbr();
            // On short tables MP1 prints as "UTG" and MP2 as "MP".
            return pos == Positions.MP1 ? "UTG" : "MP";
        }

        /// <summary>
        /// Returns next position after current
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Positions GetNextPosition(this Positions pos, int tableSize, bool hasStraddle)
        {
            // Shift binds looser than minus, so this is 1 << (tableSize - 2); with a straddle that
            // bit is followed by Straddle instead of the next seat.
            if (hasStraddle && (int)pos == 1 << tableSize - 2)
                return Positions.Straddle;
            // Moving to the next seat doubles the value; once the doubled value passes 1 <<
            // (tableSize - 1), for example above 32 at six seats, the order wraps back to BB.
            if (((int)pos << 1) > 1 << tableSize - 1)//last
                return Positions.BB;
            else
                return (Positions)((int)pos << 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInPosition(this Positions pos, Positions herosPos, int activePlayersCount, bool hasStraddle)
        {
            // The straddle checks run before the heads-up check, so they decide the result
            // whenever either side is Straddle.
            if (hasStraddle)
            {
                // Straddle is in position only against the two blinds.
                if (pos == Positions.Straddle)
                    return herosPos == Positions.BB || herosPos == Positions.SB;
                if (herosPos == Positions.Straddle)
                    return pos != Positions.BB && pos != Positions.SB;
            }
            // Heads-up the answer depends only on pos being SB; herosPos is not consulted.
            if (activePlayersCount == 2)
                return pos == Positions.SB;
            else
            {
                // None on either side never counts as in position.
                if (pos == 0 || herosPos == 0)
                    return false;
                // BB acts after SB, which the integer comparison below would not show, so this
                // pair is handled first.
                if (pos == Positions.BB && herosPos == Positions.SB)
                    return true;
                // pos must be BTN or higher, and then either below hero in value or facing a hero
                // at SB or lower, meaning a blind.
                return pos >= Positions.BTN && (pos < herosPos || herosPos <= Positions.SB);//or hero is (sb/bb)
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInPositionPreflop(this Positions pos,
            Positions heroPos, bool HasStraddle)
        {
            // Without a straddle, a lower value acts later preflop and so is in position.
            if (!HasStraddle)
                return pos < heroPos;
            // With a straddle, Straddle acts last preflop, so it is in position against every seat
            // and no seat is in position against it.
            if (pos == Positions.Straddle)
                return true;
            return heroPos != Positions.Straddle && pos < heroPos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Intersect(this Positions pos1, Positions pos2)
        {
            // None shares no seat with anything.
            if (pos1 == 0 || pos2 == 0)
                return false;
            return (pos1 & pos2) > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Overlaps(this Positions pos1, Positions pos2)
        {
            // True when every bit of pos2 is already in pos1, for example (CO|BTN) overlaps BTN;
            // pos2 of None always gives true.
            return (pos1 | pos2) == pos1;
        }

        /// <summary>
        /// Returns the description related to position as comma separated position names,
        /// where UTG, UTG1, UTG2, MP and MP1 together are written as "UTG-MP1"
        /// For example: "UTG-MP1,Straddle,CO,BB"
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDescription(this Positions pos)
        {
            string retval = null;
            // The five early seats are written as one range only when all five are present; a
            // partial set falls through to the bit loop.
            var earlyRange = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1;
            if ((pos & earlyRange) == earlyRange)
            {
                retval = "UTG-MP1,";
                // XOR clears exactly these bits because the test above proved all of them are set.
                pos ^= earlyRange;
            }
            // Bits 10 down to 0 are printed from highest to lowest, each followed by a comma; bits
            // above 10 are ignored.
            for (int z = 10; z >= 0; z--)
            {
                if (((int)pos & (1 << z)) > 0)
                    retval += PositionExtensions.ToPosAbbr((Positions)(1 << z)) + ",";
            }

            // The trailing comma is passed to CutLastChar.
            return retval.CutLastChar();
        }

        /// <summary>
        /// Returns short string representation of position
        /// For example: (SB|BB|CO|BTN) -> "CO-BB", (BB|CO|MP) -> "MP,CO,BB", (MP1|MP2) -> "MP1,MP2"
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToStringRepresentation(this Positions positions)
        {
            // EnumHelper.GetFlags splits the mask into its flags; None is dropped so an empty mask
            // returns null.
            var list = EnumHelper.GetFlags(positions).Where(x => x != Positions.None).ToList();
            if (list.Count == 0) // none
                return null;

            string retval = null;
            // Sorting by the negated value puts the highest bit first, so neighbouring seats sit
            // next to each other with each value half the one before it.
            list.SortBy(x => -(int)x);

            var last = list.Last();
            var start = list.First();
            var current = start;

            // A single seat prints with the enum's own ToString, not ToPosAbbr.
            if (list.Count == 1) // just one position
                return positions.ToString();

            // NotEqual(start) yields every flag after the first, since the flags are distinct.
            // Trace (SB|BB|CO|BTN): start CO, then BTN and SB only extend current, and BB, the
            // last, closes the run as GetPositionRange(CO, BB), giving "CO-BB".
            foreach (var position in list.NotEqual(start))
            {
                const string posDelim = ",";
                const string rangeDelim = "-";

                // A value exactly half of current is the next lower bit, so the run grows; the
                // last flag is never absorbed here because it must also close the output.
                if ((int)current / (int)position == 2 && position != last)
                {
                    current = position;
                    continue;
                }

                // A gap ends the run: the finished range is written and a new run starts at this
                // seat.
                if (position != last)
                {
                    retval = retval + (retval != null ? posDelim : "");
                    retval += GetPositionRange(start, current);

                    start = position;
                    current = position;
                }
                else
                {
                    retval = retval + (retval != null ? posDelim : "");
                    // The last seat joins the open run if it is adjacent; otherwise the run is
                    // closed and the seat is written alone after a comma.
                    if ((int)current / (int)position == 2)
                        retval += GetPositionRange(start, position);
                    else
                    {
                        retval += GetPositionRange(start, current);
                        retval += posDelim;
                        retval += position;
                    }
                }
            }

            return retval;
        }

        #region helper methods for ToStringRepresentation

        /// <summary>
        /// Formats one run from the higher seat a down to the lower seat b.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetPositionRange(Positions a, Positions b)
        {
            if (a == b)
                return a.ToString();
            // Two adjacent seats print as a list ("MP1,MP2"); longer runs print as a range with a
            // dash.
            return string.Format("{0}{1}{2}", a, ((int)a / (int)b == 2) ? "," : "-", b);
        }

        #endregion

        /// <summary>
        /// Moves a seat delta places by bit index, with a positive delta going toward lower bits,
        /// and wraps once around playersCount seats.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Positions GetPositionShifted(this Positions pos, int delta, int playersCount, bool hasStraddle)
        {
            int index;
            if (!hasStraddle)
            {
                // Example without a straddle: index 1, delta 3, six players gives -2, wrapped to
                // 4, so the result is 1 << 4.
                index = pos.GetPositionIndex() - delta;
                if (index < 0)
                    index += playersCount;
                else if (index > playersCount - 1)
                    index -= playersCount;

                return (Positions)(1 << index);
            }
            else
            {
                // With a straddle, Straddle takes index -1, so valid indexes run from -1 to
                // playersCount - 1 before wrapping.
                index = (pos == Positions.Straddle ? -1 : pos.GetPositionIndex()) - delta;
                if (index < -1)
                    index += playersCount;
                else if (index > playersCount - 1)
                    index -= playersCount;

                // Both -1 and playersCount - 1 stand for the straddle seat, so the ring has
                // playersCount places.
                if (index == -1 || index == playersCount - 1)
                    return Positions.Straddle;

                return (Positions)(1 << index);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetPositionIndex(this Positions pos)
        {
            // For a single flag this gives its bit number, for example 8 gives 3; the result is
            // cut to an int, not rounded.
            return (int)Math.Log((int)pos, 2);
        }
    }

    public static class StreetsExtensions
    {
        #region ToStreets

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Streets ToStreet(this string streetStr)
        {
            // Codes are case-sensitive and must be exactly PF, F, T or R; anything else falls
            // through to the throw.
            switch (streetStr)
            {
                case "PF":
                    return Streets.Preflop;
                case "F":
                    return Streets.Flop;
                case "T":
                    return Streets.Turn;
                case "R":
                    return Streets.River;
                default:
                    break;
            }
            throw new ArgumentException(string.Format("Can't convert \"{0}\" to Street", streetStr));
        }

        #endregion

        #region Get strings

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToShortAbbr(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop: return "PF";
                case Streets.Flop: return "F";
                case Streets.Turn: return "T";
                case Streets.River: return "R";
                // Unlike ToLongAbbr, an unknown street throws here instead of returning null.
                default: throw new NotImplementedException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToLongAbbr(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop: return "Preflop";
                case Streets.Flop: return "Flop";
                case Streets.Turn: return "Turn";
                case Streets.River: return "River";
                default: return null;
            }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Streets? NextStreet(this Streets street)
        {
            switch (street)
            {
                case Streets.Preflop: return Streets.Flop;
                case Streets.Flop: return Streets.Turn;
                case Streets.Turn: return Streets.River;
                // River has no next street, so callers get null rather than an exception.
                case Streets.River: return null;
                default: throw new NotImplementedException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Streets? PreviousStreet(this Streets street)
        {
            switch (street)
            {
                // Preflop has no previous street, so null marks the start of the hand.
                case Streets.Preflop: return null;
                case Streets.Flop: return Streets.Preflop;
                case Streets.Turn: return Streets.Flop;
                case Streets.River: return Streets.Turn;
                default: throw new InvalidOperationException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Streets ToStreets(this JalriVo.Street street)
        {
            switch (street)
            {
                case JalriVo.Street.Preflop: return Streets.Preflop;
                case JalriVo.Street.Flop: return Streets.Flop;
                case JalriVo.Street.Turn: return Streets.Turn;
                case JalriVo.Street.River: return Streets.River;
                default: throw new InvalidOperationException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandStage ToHandStage(this Streets street)
        {
            // Every street other than Preflop counts as Postflop.
            return street == Streets.Preflop ? HandStage.Preflop : HandStage.Postflop;
        }

        /// <summary>
        /// Get index of street where: Preflop is 0, Flop is 1, Turn is 2, River is 3
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetStreetIndex(this Streets street)
        {
            // For the summary's mapping to hold, Flop, Turn and River must have enum values 3, 4
            // and 5, since Preflop is special-cased and the rest subtract 2.
            return street == Streets.Preflop ? 0 : (int)street - 2;
        }
    }
}
