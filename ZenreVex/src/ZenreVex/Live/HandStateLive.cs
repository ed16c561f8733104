/*
 * Holds one poker hand's live state: the initial seats, the board, an ordered list of per-street
 * action lists and any showdown data. It is built either in one step from a processed Hand or step
 * by step through AddNextStreet, AddAction and AddShownCards. Values such as the current street,
 * folded players, summary totals and winners are recomputed from StreetActions on every call
 * rather than cached. CalculateWinners relies on CalculateSummaryData for the pot, and the
 * conversion methods turn the state back into a Hand or into hand-history text.
 */
using Common;
using ZenreVex.Hud;
using ZenreVex.Live.Entities;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex.Live
{
    public partial class HandStateLive
    {
        public InitialHandStateLive InitialState;
        /// <summary>
        /// Cards on the board
        /// </summary>
        public BoardStateLive Board;
        /// <summary>
        /// List of street actions in the hand
        /// </summary>
        public List<StreetActionsLive> StreetActions;
        /// <summary>
        /// Information about showdown if it has happened. Includes shown cards and informaion on muck
        /// </summary>
        public ShowdownDataLive ShowdownData;

        /// <summary>
        /// Throws instead of returning a default when no street exists, so a street must be added
        /// before AddNextStreet or anything else that reads the current street.
        /// </summary>
        public Streets CurrentStreet => (StreetActions.LastOrDefault() ?? throw new InvalidOperationException("StreetActions can't be empty")).Street;

        public Streets LastStreet => StreetActions.Last().Street;

        public int TableSize => InitialState.TableSize;

        public IEnumerable<ActionDataLive> AllActions => StreetActions.SelectMany(x => x.Actions);

        /// <summary>
        /// Skips trailing streets that have no actions, so right after AddNextStreet this still
        /// returns the previous street's last action; null when no street has any action.
        /// </summary>
        public ActionDataLive LastAction => StreetActions.LastOrDefault(x => x.Actions.Count > 0)?.Actions.LastOrDefault();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionDataLive LastActionOnStreet(Streets street) => StreetActions.FirstOrDefault(x => x.Street == street)?.Actions?.LastOrDefault();

        /// <summary>
        /// Each seat is checked by scanning every action in the hand, so the cost grows with seats
        /// times actions.
        /// </summary>
        public IEnumerable<InitialSeatStateLive> NotFoldedPlayers => InitialState.Seats.Where(x => !IsFolded(x.SeatNmb));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandStateLive FromHand(Hand hand)
        {
            if (hand == null)
                throw new ArgumentNullException(nameof(hand));

            if (hand.IsProcessed == false)
                throw new InvalidOperationException("Hand should be processed");

            // Positions are filled before street actions are built because
            // StreetActionsLive.FromStreetData receives this initial state.
            var initialState = InitialHandStateLive.FromHand(hand).FillPositions();

            var result = new HandStateLive(initialState)
            {
                Board = new BoardStateLive()
                {
                    Board = hand.Board != null ? new Board(hand.Board) : null
                },
                StreetActions = hand.StreetDatas.ToList(x => StreetActionsLive.FromStreetData(x, initialState)),
                ShowdownData = ShowdownDataLive.FromHand(hand)
            };

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddNextStreet()
        {
            if (CurrentStreet == Streets.River)
            {
                throw new InvalidOperationException("Can't add next street if current street is river");
            }

            // NextStreet returns a nullable value, and the river guard above keeps this line from
            // running on the final street.
            StreetActions.Add(new StreetActionsLive(CurrentStreet.NextStreet().Value));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddShownCards(int seatNmb, PocketCards cards)
        {
            // Shown cards are also stored on the seat, which is where CalculateWinners reads
            // pocket cards from.
            InitialState.GetSeat(seatNmb).PocketCards = cards;

            // Showdown data is created on the first shown hand; calling again for the same seat
            // adds a second entry.
            if (ShowdownData == null)
                ShowdownData = new ShowdownDataLive();

            ShowdownData.PlayersData.Add(new ShowdownPlayerDataLive()
            {
                SeatNmb = seatNmb,
                ShownCards = cards
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddAction(ActionDataLive actionData)
        {
            // When no street exists yet the action is dropped without an error.
            StreetActions.LastOrDefault()?.Actions.Add(actionData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<HandWinnerData> CalculateWinners()
        {
            var winners = new List<HandWinnerData>();
            var summary = CalculateSummaryData();

            var notFoldedSeats = NotFoldedPlayers.ToList();

            // A lone remaining player gets the whole FinalPot without any card evaluation, so
            // their PocketCards may be null here.
            if (notFoldedSeats.Count <= 1)
            {
                winners.Add(new HandWinnerData()
                {
                    Nickname = notFoldedSeats[0].Nickname,
                    SeatNmb = notFoldedSeats[0].SeatNmb,
                    Pot = summary.FinalPot,
                    Cards = notFoldedSeats[0].PocketCards
                });

                return winners;
            }

            // The static overload is a lazy iterator, so its null-card exception only surfaces
            // during this ToList.
            var listWinners = CalculateWinners(notFoldedSeats, Board.Board).ToList();

            foreach (var winner in listWinners)
            {
                winners.Add(new HandWinnerData()
                {
                    Nickname = winner.Nickname,
                    SeatNmb = winner.SeatNmb,
                    Pot = Math.Round(summary.FinalPot / listWinners.Count, 2),
                    Cards = winner.PocketCards
                });
            }

            return winners;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StreetActionsLive FindStreetActions(Streets street) => StreetActions.FirstOrDefault(x => x.Street == street);

        public bool IsSinglePlayerLeft => NotFoldedPlayers.Count() == 1;

        /// <summary>
        /// This works only for download history when showdown maybe occur and evaluates winners without ShowdownData
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<InitialSeatStateLive> CalculateWinners(List<InitialSeatStateLive> seats, Board board)
        {
            // Ranks are stored in the same order as seats so an index maps a rank back to its
            // seat.
            var result = new List<uint>();
            foreach (var seat in seats)
            {
                // Hole cards are merged with the river board; a seat with null pocket cards yields
                // null and triggers the exception below.
                var board7 = seat.PocketCards?.ListCards.Union(board.RiverBoardCards).ToList();

                if (board7 == null)
                    throw new InvalidOperationException($"PocketCards can't be null for the winner seat #{seat.SeatNmb}");

                // The highest rank wins, so a larger Rank from GetBest5 means a stronger hand in
                // this code.
                result.Add(PokerHandEvaluator.GetBest5(board7).Rank);
            }

            // Every seat that ties the maximum rank is yielded, giving split pots.
            var max = result.Max();
            for (int i = 0; i < result.Count; i++)
            {
                if (result[i] == max)
                {
                    yield return seats[i];
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SummaryDataLive CalculateSummaryData()
        {
            var result = new SummaryDataLive();
            // Both arrays are indexed by SeatNmb, so seat numbers must be below TableSize.
            result.Investments = new double[TableSize];
            result.BetAmounts = new double[TableSize];

            // First throws if no seat is marked as posting that blind.
            var smallBlind = InitialState.Seats.First(x => x.PostedSmallBlind);
            var bigBlind = InitialState.Seats.First(x => x.PostedBigBlind);
            var straddle = InitialState.HasStraddle ? InitialState.GetStraddlePlayer() : null;
            double[] investments = null;
            foreach (var street in StreetActions)
            {
                // A fresh array for each street; after the loop it holds only the last street,
                // which is what the uncalled-bet search uses.
                investments = new double[TableSize];

                //Investements on preflop is equal SB + BB + Straddle(if it is straddled hand)
                if (street.Street == Streets.Preflop)
                {
                    // Blinds are seeded as already invested so that raise amounts, which are
                    // street totals, subtract them.
                    investments[bigBlind.SeatNmb] = InitialState.BBAmount;
                    investments[smallBlind.SeatNmb] = InitialState.SBAmount;
                    if (InitialState.HasStraddle)
                        investments[straddle.SeatNmb] = InitialState.Straddle;
                }
                foreach (var action in street.Actions)
                {
                    // A raise amount is the seat's total for the street, so only the difference is
                    // added; other actions add their full amount. Example: BB seeded at 2 raises
                    // to 6, adding 4 for a street total of 6.
                    investments[action.SeatNmb] += action.ActionType == ActionTypes.Raise ?
                        action.Amount - investments[action.SeatNmb] : action.Amount;
                }

                for (int i = 0; i < TableSize; i++)
                {
                    result.Investments[i] += investments[i];
                }
            }

            //Calculation of uncalled bet and seat number of the player which has uncalled bet
            double maxAmount = 0;
            // Stays -1 when nobody put money in on the last street.
            int maxPos = -1;
            for (int i = 0; i < investments.Length; i++)
            {
                if (investments[i] > maxAmount)
                {
                    maxAmount = investments[i];
                    maxPos = i;
                }
            }

            // The uncalled bet is the smallest gap between the top investor and any other seat.
            // Example: last-street amounts 0, 10, 4 give max 10 at seat 1, gaps 10 and 6, so 6 is
            // returned to seat 1.
            var minAmount = maxAmount;
            for (int i = 0; i < investments.Length; i++)
            {
                if (i != maxPos && (maxAmount - (investments[i])) < minAmount)
                {
                    minAmount = maxAmount - (investments[i]);
                }
            }

            result.UncalledBet = minAmount;
            // When no gap exists the seat number is set to 0 instead of the top investor.
            result.UncalledBetSetNmb = minAmount > 0 ? maxPos : 0;
            result.BetAmounts = investments;

            //In show all in hands ante can be folded but money does't return to stacks because when we recognize the last action
            //in action template, money returned to stacks was reseted. With this, nobady had ante remaining in their stack, so balance was zero.
            if (!InitialState.Ante.IsAlmostZero())
            {
                for (int i = 0; i < TableSize; i++)
                {
                    // Antes are added to each of the TableSize entries after the uncalled bet was
                    // computed, so they never affect UncalledBet or BetAmounts.
                    result.Investments[i] += InitialState.Ante;
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsFolded(int seatNmb) => AllActions.Any(x => x.SeatNmb == seatNmb && x.ActionType == ActionTypes.Fold);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Hand ToDynamicHand(DynamicMessagesSequence dynamicMessage)
        {
            // The base Hand is built first, then the message sequence and its table handle are
            // attached.
            var result = ToDynamicHand();
            result.DynamicMessage = dynamicMessage;
            result.TableHwnd = dynamicMessage.TableHwnd;
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Hand ToDynamicHand()
        {
            var result = InitialState.ToDynamicHand();

            result.Board = Board?.Board?.BoardStr;

            // Seat numbers index this array so each street conversion can map a seat number to its
            // nickname.
            var nicknames = new string[InitialState.TableSize];
            InitialState.Seats.ForEach(x => { nicknames[x.SeatNmb] = x.Nickname; });

            result.StreetDatas = StreetActions.ToList(x => x.ToStreetData(nicknames, Board.Board));

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ToHandHistoryOrCatch()
        {
            // Any exception from the converter is swallowed and null returned, so callers must
            // handle a null history.
            try
            {
                return this.ToHandHistory();
            }
            catch (Exception)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ToHandHistory()
        {
            return new PokerStarsLiveHhConverter().Convert(this);
        }
    }
}
