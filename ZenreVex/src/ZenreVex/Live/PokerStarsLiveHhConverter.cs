/*
 * Renders a live hand state as PokerStars-style hand history text. It writes the header, seats,
 * blinds, antes and hero cards, then each street's board and actions, then either one collection
 * line or a showdown, and finally a summary with the total pot and each seat's outcome. The pot
 * figures come from the state's CalculateSummaryData and CalculateWinners. Seats are zero-based
 * internally and printed plus one, and every amount uses the invariant culture so decimals always
 * use a dot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Common;
using ZenreVex.Common;
using ZenreVex.Live.Entities;
using ZenreVex.Poker;

namespace ZenreVex.Live
{
    public class PokerStarsLiveHhConverter : ILiveHhConverter
    {
        public string Convert(HandStateLive state)
        {
            var board = state.Board.Board;
            StringBuilder sb = new StringBuilder();
            var initialState = state.InitialState;

            sb.Append(string.Format("PokerStars Hand #{0}:  Hold'em No Limit (${1}/${2} USD) - {3}", initialState.GameNumber, initialState.SBAmount.ToString(CultureInfo.InvariantCulture), initialState.BBAmount.ToString(CultureInfo.InvariantCulture), initialState.StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)));
            // DealerSeatNmb is zero-based, so dealer seat 0 prints as "Seat #1".
            sb.Append(string.Format("\nTable '{0}' {1}-max Seat #{2} is the button", initialState.TableName, initialState.TableSize, initialState.DealerSeatNmb + 1));

            foreach (InitialSeatStateLive seat in initialState.Seats)
            {
                sb.Append(string.Format("\nSeat {0}: {1} (${2} in chips)", seat.SeatNmb + 1, seat.Nickname, seat.Stacksize.ToString(CultureInfo.InvariantCulture)));
            }

            // Enumerable.First throws if no seat is flagged, so a state without a small and a big
            // blind poster cannot be rendered.
            InitialSeatStateLive small = initialState.Seats.First(x => x.PostedSmallBlind);
            InitialSeatStateLive big = initialState.Seats.First(x => x.PostedBigBlind);

            sb.Append(string.Format("\n{0}: posts small blind ${1}", small.Nickname, initialState.SBAmount.ToString(CultureInfo.InvariantCulture)));
            sb.Append(string.Format("\n{0}: posts big blind ${1}", big.Nickname, initialState.BBAmount.ToString(CultureInfo.InvariantCulture)));

            // With an ante, one line per listed seat is written at the same amount.
            if (initialState.Ante > 0)
            {
                foreach (InitialSeatStateLive seat in initialState.Seats)
                {
                    sb.Append(string.Format("\n{0}: posts the ante ${1}", seat.Nickname, initialState.Ante.ToString(CultureInfo.InvariantCulture)));
                }
            }

            sb.Append(string.Format("\n*** HOLE CARDS ***"));
            if (initialState.HasHero)
            {
                // A hero seat without known pocket cards throws rather than printing an empty
                // Dealt line.
                sb.Append(string.Format("\nDealt to {0} [{1}]", initialState.Heroname, initialState.Seats.First(x => x.IsHero).PocketCards?.AbbreviationAhJs.SplitCards(" ") ?? throw new InvalidOperationException("Hero don't have known pocket cards")));
            }

            foreach (var streetActions in state.StreetActions)
            {
                // Preflop gets no street header because "HOLE CARDS" already opens it.
                if (streetActions.Street != Streets.Preflop)
                {
                    // The enum name is uppercased, so Streets.Flop prints "*** FLOP ***".
                    sb.Append(string.Format("\n*** {0} ***", streetActions.Street.ToString().ToUpper()));

                    if (streetActions.Street == Streets.Flop)
                    {
                        sb.Append(string.Format(" [{0}]", board.GetStreetBoardString(Streets.Flop).SplitCards(" ")));
                    }
                    else if (streetActions.Street == Streets.Turn)
                    {
                        // The turn shows the flop cards plus the turn card in its own brackets;
                        // any later street falls to the else branch and shows the board through
                        // the turn plus the river card.
                        sb.Append(string.Format(" [{0}] [{1}]", board.GetStreetBoardString(Streets.Flop).SplitCards(" "), board.TurnCard.Abbreviation));
                    }
                    else
                    {
                        sb.Append(string.Format(" [{0}] [{1}]", board.GetStreetBoardString(Streets.Turn).SplitCards(" "), board.RiverCard.Abbreviation));
                    }
                }

                foreach (ActionDataLive action in streetActions.Actions)
                {
                    // The verb is the lowercased enum name plus "s", so Call gives "calls" and
                    // Check gives "checks".
                    sb.Append(string.Format("\n{0}: {1}s", initialState.GetNickname(action.SeatNmb), action.ActionType.ToString().ToLower()));
                    
                    // A near-zero amount is left off, so checks and folds carry no dollar figure.
                    if (!action.Amount.IsAlmostZero())
                    {
                        sb.Append(string.Format(" ${0}", action.Amount.ToString(CultureInfo.InvariantCulture)));
                    }

                    if (action.ActionType == ActionTypes.Raise)
                    {
                        // For a raise the same Amount also follows "to", so a raise with Amount 6
                        // reads "raises $6 to $6".
                        sb.Append(string.Format(" to ${0}", action.Amount.ToString(CultureInfo.InvariantCulture)));
                    }
                }
            }

            SummaryDataLive summaryData = state.CalculateSummaryData();
            if (!summaryData.UncalledBet.IsAlmostZero())
            {
                sb.Append(string.Format("\nUncalled bet (${0}) returned to {1}", summaryData.UncalledBet.ToString(CultureInfo.InvariantCulture), initialState.GetNickname(summaryData.UncalledBetSetNmb)));
            }

            // Showdown requires the hand to reach the river with its last non-fold action a call
            // or check; a river bet followed by a fold gives no showdown.
            ActionTypes? lastPlayedAction = state.StreetActions.Last().LastNonFoldAction;

            bool showDown = state.LastStreet == Streets.River && (lastPlayedAction == ActionTypes.Call || lastPlayedAction == ActionTypes.Check);

            List<HandWinnerData> winners = state.CalculateWinners();
            // The pot is all investments minus the returned bet; investments of 1, 2 and 6 with 4
            // uncalled give a total of 5.
            double total = summaryData.Investments.Sum() - summaryData.UncalledBet;

            if (!showDown)
            {
                // Without a showdown the whole total is credited to the seat that got the uncalled
                // bet back.
                sb.Append(string.Format("\n{0} collected ${1} from pot", initialState.GetNickname(summaryData.UncalledBetSetNmb), total.ToString(CultureInfo.InvariantCulture)));
            }
            else
            {
                sb.Append("\n*** SHOW DOWN ***");
                foreach (InitialSeatStateLive seat in initialState.Seats)
                {
                    // The hero is skipped here because their cards already appear in the Dealt
                    // line.
                    if (seat.PocketCards != null && !seat.IsHero)
                    {
                        sb.Append(string.Format("\n{0}: shows [{1}]", seat.Nickname, seat.PocketCards.AbbreviationAhJs.SplitCards(" ")));
                    }
                }

                foreach (HandWinnerData winnerData in winners)
                {
                    sb.Append(string.Format("\n{0} collected ${1} from pot", winnerData.Nickname, winnerData.Pot.ToString(CultureInfo.InvariantCulture)));
                }
            }
            sb.Append("\n*** SUMMARY ***");
            // Rake is always written as $0, so the total pot equals the amount collected.
            sb.Append(string.Format("\nTotal pot ${0} | Rake $0", total.ToString(CultureInfo.InvariantCulture)));
            if (board != null)
            {
                sb.Append(string.Format("\nBoard [{0}]", board.BoardStr.SplitCards(" ")));
            }

            foreach (InitialSeatStateLive seat in initialState.Seats)
            {
                // Each seat falls into one case: folded; winner, written as "showed" with cards or
                // "collected" without; a non-hero loser with known cards, written as mucked; or no
                // line at all.
                if (state.IsFolded(seat.SeatNmb))
                {
                    sb.Append(string.Format("\nSeat {0}: {1} folded", seat.SeatNmb + 1, seat.Nickname));
                }
                else
                {
                    HandWinnerData winner = winners.FirstOrDefault(x => x.SeatNmb == seat.SeatNmb);
                    if (winner != null)
                    {
                        sb.Append(string.Format("\nSeat {0}: {1}", seat.SeatNmb + 1, seat.Nickname));
                        if (winner.Cards != null)
                        {
                            // The printed cards come from the seat's PocketCards, not from
                            // winner.Cards, and a zero pot omits "and won".
                            sb.Append(string.Format(" showed [{0}]", seat.PocketCards.AbbreviationAhJs.SplitCards(" ")));
                            if (!winner.Pot.IsAlmostZero())
                            {
                                sb.Append(string.Format(" and won (${0})", winner.Pot.ToString(CultureInfo.InvariantCulture)));
                            }
                        }
                        else
                        {
                            sb.Append(string.Format(" collected (${0})", winner.Pot.ToString(CultureInfo.InvariantCulture)));
                        }
                    }
                    else if(seat.PocketCards != null && !seat.IsHero)
                    {
                        sb.Append(string.Format("\nSeat {0}: {1} mucked [{2}]", seat.SeatNmb + 1, seat.Nickname, seat.PocketCards.AbbreviationAhJs.SplitCards(" ")));
                    }
                }
            }

            return sb.ToString();
        }
    }
}
