/*
 * Builds the ordered list of replayer snapshots for one hand: a preflop starting state built from
 * blinds and antes, one state per action, a board-dealing state between streets, and a final
 * showdown state. Each new state clones the previous state's seats and applies one change, so seat
 * data flows forward through the list. Once the list is built, it fills in all-in equity for
 * visible hands street by street, merges runs of preflop folds into one state, numbers the states,
 * and rotates the seats so the preferred nickname lands on its configured seat.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public class ReplayHandStatesHelper
    {
        /// <summary>
        /// Returns the states in playback order. nicknameOnPrefSeat chooses which player's cards
        /// follow the hero setting and which player is rotated to the preferred seat; when it is
        /// null, no rotation is done.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<ReplayerHandState> GetStates(Hand hand, string nicknameOnPrefSeat)
        {
            List<ReplayerHandState> handStates = new List<ReplayerHandState>();

            ReplayerHandState firstState = new ReplayerHandState
            {
                InitialPot = hand.GetInitialPot(),
                Pot = hand.M,
                PotInBB = hand.M / hand.BBAmount,
                Street = Streets.Preflop,
                IsFirstState = true,
                PotOdds = hand.FirstAction != null ? new PotOdds(hand.FirstAction.AmountToCall, hand.FirstAction.EffPotBeforeAction) : null
            };
            // Seat numbers here are zero-based, because GetInitialSeatState subtracts one from the
            // player's seat number.
            firstState.Seats = hand.Players.Select(x => GetInitialSeatState(x, hand, firstState, nicknameOnPrefSeat)).ToList();

            bool ringColorApplied = false;
            // устанавливаем правильный индекс места
            if (firstState.Seats.Any(x => x.SeatNmb < 0 || x.SeatNmb >= hand.TableSize))
            {
                // If any seat number falls outside 0..TableSize-1, for example 8 on a 6-max table,
                // seats are renumbered in player-list order instead. The flag then turns off the
                // preferred-seat rotation at the end.
                ringColorApplied = true;
                foreach (ReplayerSeatState seat in firstState.Seats)
                {
                    seat.SeatNmb = hand.Players.IndexOf(seat.Player);
                }
            }
            firstState.InitialPotInBB = firstState.InitialPot / hand.BBAmount;
            handStates.Add(firstState);

            // Each action state clones prevState's seats, so changes made to one state never reach
            // earlier states.
            ReplayerHandState prevState = firstState;
            ReplayerHandState currentHandState = null;

            ActionInHand lastAction = null;
            foreach (StreetData streetData in hand.StreetDatas)
            {
                for (int i = 0; i < streetData.Actions.Count; i++)
                {
                    ActionInHand curAction = streetData.Actions[i];
                    lastAction = curAction;
                    // nextAction is null for the last action of a street, so no seat is active in
                    // that state.
                    ActionInHand nextAction = (streetData.Actions.Count > (i + 1) ? streetData.Actions[i + 1] : null);

                    currentHandState = new ReplayerHandState
                    {
                        BoardCards = hand.GetCardsOnBoard(streetData.Street),
                        InitialPot = streetData.Street == Streets.Preflop ? hand.GetInitialPot() : streetData.InitialPot,
                        Street = streetData.Street,
                        LastActionInHand = curAction
                    };
                    // Only the next actor is marked active. Each clone is re-pointed to the new
                    // state as its parent.
                    currentHandState.Seats = prevState.Seats.Select(x => x.Clone().SetIsActive(nextAction != null && nextAction.Nickname == x.Nickname).SetDidActionLast(false).SetParenHandState(currentHandState)).ToList();
                    currentHandState.InitialPotInBB = currentHandState.InitialPot / hand.BBAmount;

                    ReplayerSeatState seatState = currentHandState.GetSeatState(curAction.Nickname);
                    seatState.LastAction = curAction;
                    // A raise amount counts as the street total, so it is taken from the stack the
                    // seat had at the start of the street; other actions are taken from the
                    // current stack. Example: a street stack of 99 with a bet of 4 leaves 95, and
                    // a later raise to 12 leaves 99-12 = 87.
                    seatState.Stacksize = (curAction.Type == ActionTypes.Raise ? seatState.InitialStacksizeOnStreet : seatState.Stacksize) - curAction.AmountEff;
                    seatState.StacksizeInBB = seatState.Stacksize / hand.BBAmount;
                    seatState.IsFolded = curAction.Type == ActionTypes.Fold;
                    var player = hand.FindPlayer(curAction.Nickname);
                    // A folded seat never shows cards. Otherwise, visibility follows the hero or
                    // opponent config setting.
                    seatState.IsCardsVisible = !seatState.IsFolded && player.PocketCards != null && (player.Nickname == nicknameOnPrefSeat ? ConfigReplayer.I.ShowHerosCards : ConfigReplayer.I.ShowOpponentsCards);
                    seatState.IsCardsHidden = !seatState.IsCardsVisible && !seatState.IsFolded;
                    seatState.LastActionType = curAction.Type;
                    // A raise replaces the street bet, while other actions add to it. Example: 2
                    // already posted plus a call of 4 gives 6; a raise of 10 gives 10.
                    seatState.BetAmount = curAction.Type == ActionTypes.Raise ? curAction.AmountEff : seatState.BetAmount + curAction.AmountEff;
                    seatState.BetAmountInBB = seatState.BetAmount / hand.BBAmount;
                    seatState.DidActionLast = true;
                    seatState.IsActive = false;

                    handStates.Add(currentHandState);
                    prevState = currentHandState;

                    // The preflop pot removes both blinds from the street's initial pot, then adds
                    // every seat's bet, minus one big blind for each out-of-queue poster. Example:
                    // initial pot 3, SB 0.5, BB 1, seat bets 0.5, 1 and 3 give 3-1-0.5+4.5 = 6.
                    currentHandState.Pot = streetData.Street == Streets.Preflop
                        ? streetData.InitialPot - hand.BBAmount - hand.SBAmount + currentHandState.Seats.Sum(x => x.BetAmount - (hand.FindPlayer(x.Nickname).PostedBigBlindOutOfQueue ? hand.BBAmount : 0d))
                        : streetData.InitialPot + currentHandState.Seats.Sum(x => x.BetAmount);
                    currentHandState.PotInBB = currentHandState.Pot / hand.BBAmount;

                    // PotOdds is set only when the next actor has something to call; otherwise it
                    // stays null.
                    if (nextAction != null && !nextAction.AmountToCall.IsAlmostZero())
                    {
                        currentHandState.PotOdds = new PotOdds(nextAction.AmountToCall, nextAction.EffPotBeforeAction);
                    }
                }

                // Runs after all of the street's actions, so every state of the street gets
                // equity, including its board-dealing state. At least two live seats with visible
                // known cards are needed, and the equities are matched to the seats by list index.
                foreach (var handState in handStates.Where(x => x.Street == streetData.Street))
                {
                    var seats = handState.Seats.Where(x => !x.IsFolded && x.IsCardsVisible && x.PocketCards != null).ToList();
                    if (seats.Count >= 2)
                    {
                        var pocketCards = seats.Select(x => x.PocketCards).ToList();
                        var equities = ZenreVex.ParseAndProcess.AllinEvHelper.CalculateAllinEquity(pocketCards, hand.GetCardsOnBoard(streetData.Street)?.AggregateToStr(x => x.Abbreviation));

                        for (int i = 0; i < equities.Count; i++)
                        {
                            seats[i].EquityPercents = equities[i];
                        }
                    }
                }

                // A further street gets a board-dealing state. The last street gets a showdown
                // state instead.
                StreetData nextStreetData = hand.StreetDatas.NextTo(streetData);
                if (nextStreetData != null)
                {
                    ReplayerHandState newState = new ReplayerHandState
                    {
                        BoardCards = hand.GetCardsOnBoard(nextStreetData.Street),
                        Pot = nextStreetData.InitialPot,
                        PotInBB = nextStreetData.InitialPot / hand.BBAmount,
                        InitialPot = nextStreetData.InitialPot,
                        InitialPotInBB = nextStreetData.InitialPotInBB,
                        IsBoardDealingState = true,
                        Street = nextStreetData.Street,
                        LastActionInHand = lastAction,
                    };
                    newState.Seats = prevState.Seats.Select(x => x.Clone().SetParenHandState(newState)).ToList();
                    handStates.Add(newState);
                    foreach (ReplayerSeatState seat in newState.Seats)
                    {
                        // Bets restart at zero on a new street. The first actor of the next street
                        // becomes active.
                        seat.BetAmount = 0d;
                        seat.BetAmountInBB = 0d;
                        seat.IsActive = nextStreetData.Actions.FirstOrDefault() != null && nextStreetData.Actions.First().Nickname == seat.Nickname;
                        seat.DidActionLast = false;
                        // Records the stack at the start of the street, which the raise arithmetic
                        // on the next street relies on.
                        seat.InitialStacksizeOnStreet = seat.Stacksize;
                    }

                    prevState = newState;
                }
                else
                {
                    // The final state reuses BetAmount to show each seat's showdown winnings. Any
                    // seat with known pocket cards is shown, whatever the config says.
                    ReplayerHandState sdHandState = new ReplayerHandState()
                    {
                        BoardCards = hand.GetCardsOnBoard(streetData.Street),
                        InitialPot = hand.FinalPotSizeInBB * hand.BBAmount,
                        InitialPotInBB = hand.FinalPotSizeInBB,
                        IsFinalState = true,
                        Street = prevState.Street,
                    };
                    handStates.Add(sdHandState);
                    foreach (ReplayerSeatState seat in prevState.Seats.Select(x => x.Clone().SetParenHandState(sdHandState).SetDidActionLast(false)))
                    {
                        seat.IsActive = false;
                        seat.BetAmount = seat.Player.PotWonAtSd;
                        seat.BetAmountInBB = seat.Player.PotWonAtSd / hand.BBAmount;
                        seat.IsCardsVisible = seat.PocketCards != null;
                        seat.IsChipsReturnedAtEnd = seat.Player.ReturnedBet > 0;
                        seat.AmountInWonPot = seat.Player.PotWonAtSd;
                        // A returned bet is added back to the stack, and the seat is flagged as
                        // having chips returned.
                        seat.Stacksize += seat.Player.ReturnedBet;
                        seat.StacksizeInBB = seat.Stacksize / hand.BBAmount;
                        sdHandState.Seats.Add(seat);
                    }
                }
            }

            // Collapses runs of consecutive preflop folds by players who did not VPIP. The first
            // state of a run is kept; each later fold's seat is copied into it at the same index,
            // and the later state is removed. Iterating a ToList copy is what allows removal
            // inside the loop.
            int foldedInRowsCounter = 0;
            ReplayerHandState firstInRow = null;
            foreach (ReplayerHandState handState in handStates.Where(x => !x.IsFirstState && !x.IsFinalState && x.Street == Streets.Preflop).ToList())
            {
                // Each action state marks exactly one seat as DidActionLast, so First finds the
                // actor.
                ReplayerSeatState actionSeat = handState.Seats.First(x => x.DidActionLast);
                if (actionSeat.LastActionType == ActionTypes.Fold && !actionSeat.Player.DidVpip)
                {
                    if (foldedInRowsCounter == 0)
                    {
                        firstInRow = handState;
                    }
                    else
                    {
                        firstInRow.Seats[handState.Seats.IndexOf(x => x.Nickname == actionSeat.Nickname)] = actionSeat;
                        handStates.Remove(handState);
                    }
                    foldedInRowsCounter++;
                }
                else
                {
                    // Any other action ends the current run of folds.
                    foldedInRowsCounter = 0;
                }
            }

            // Indices are assigned after the fold merge so they stay contiguous.
            for (int j = 0; j < handStates.Count; j++)
            {
                handStates[j].StateIndex = j;
            }

            // handling the situation when some users hands are configured to show up on a certain place
            // but some are not in config
            if (nicknameOnPrefSeat != null && !ringColorApplied)
            {
                var player = hand.FindPlayer(nicknameOnPrefSeat);
                var preferedSeat = ConfigRooms.I.GetPreferedSeat(hand.TableSize, hand.Room);
                // A preferred seat of 0 means no preferred seat is configured, so no rotation is
                // done.
                if (preferedSeat != 0)
                {
                    // Seat numbers wrap around the table size. Example: with TableSize 6 and shift
                    // -3, seat 1 becomes -2 and then 4; with shift 3, seat 4 becomes 7 and then 1.
                    var shift = preferedSeat - player.SeatNmb;
                    if (shift != 0)
                    {
                        foreach (var handState in handStates)
                        {
                            for (int i = 0; i < handState.Seats.Count; i++)
                            {
                                var seat = handState.Seats[i];
                                seat.SeatNmb += shift;
                                if (seat.SeatNmb >= hand.TableSize)
                                {
                                    seat.SeatNmb -= hand.TableSize;
                                }
                                else if (seat.SeatNmb < 0)
                                {
                                    seat.SeatNmb = hand.TableSize + seat.SeatNmb;
                                }
                            }
                            // The seat list itself is rotated by the same shift, so list order
                            // matches the new numbering.
                            handState.Seats.Shift(shift);
                        }
                    }
                }
            }

            return handStates;
        }

        /// <summary>
        /// Builds a seat's state before the first preflop action, from blinds, straddle and ante.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ReplayerSeatState GetInitialSeatState(PlayerInHand player, Hand hand, ReplayerHandState handState, string nicknameOnPreferedSeat)
        {
            // Heads-up, the small blind is the dealer. With more than two players, the button is
            // the dealer.
            ReplayerSeatState seatState = new ReplayerSeatState
            {
                Nickname = player.Nickname,
                PocketCards = player.PocketCards,
                IsDealer = hand.Players.Count > 2 ? player.Position == Positions.BTN : player.Position == Positions.SB,
                BetAmount = player.PostedBigBlindAmount + player.PostedSmallBlindAmount + (player.PostedBigBlindOutOfQueue ? hand.BBAmount : 0) + (player.PostedStraddle ? hand.Straddle : 0),
                SeatNmb = player.SeatNmb - 1,
                ParentHandState = handState
            };
            // The stack is clamped at zero after the posted amounts and the ante are removed.
            seatState.Stacksize = System.Math.Max(0, player.InitialStacksize - seatState.BetAmount - hand.Ante);
            seatState.StacksizeInBB = seatState.Stacksize / hand.BBAmount;
            // The starting active seat is the non-sitting-out player whose Position has the
            // highest integer value.
            seatState.IsActive = player == hand.Players.Where(x => !x.IsSittingOut).WithMaxValue(x => (int)x.Position);
            seatState.IsCardsVisible = seatState.PocketCards != null && (player.Nickname == nicknameOnPreferedSeat ? ConfigReplayer.I.ShowHerosCards : ConfigReplayer.I.ShowOpponentsCards);
            seatState.IsCardsHidden = !seatState.IsCardsVisible;
            seatState.Player = player;
            seatState.PocketCards = player.PocketCards;
            seatState.BetAmountInBB = seatState.BetAmount / hand.BBAmount;
            // This excludes the ante but not the blinds, so a preflop raise is measured from the
            // full stack. Example: stack 100, ante 1, big blind 2 gives Stacksize 97 and a street
            // stack of 99; a raise to 6 then leaves 93.
            seatState.InitialStacksizeOnStreet = player.InitialStacksize - hand.Ante;
            // If no color-marker provider is registered, or no marker exists for the player,
            // ColorMarker is null.
            seatState.ColorMarker = Workflow.Get<IColorMarkersProvider>()?.GetMarker(player.Nickname.ToNicknameRoom(hand.Room), hand.GameTypeOption)?.ColorMarker?.Color;

            return seatState;
        }
    }
}
