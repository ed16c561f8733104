/*
 * Lookup and trimming helpers for a parsed poker hand. They find players by seat, nickname,
 * position or hero flag, and read actions from the per-street StreetDatas list, whose list order
 * gives the action sequence used by the first and last action queries. Board cards are built
 * street by street: the flop contributes its card list and each later street contributes one card.
 * The Remove methods cut the hand back to an earlier action or street, then reset LastAction,
 * LastStreet and LastStreetWithAction so they match what remains. Private helpers derive seat
 * positions from the button, pick the next button and compute allowed raise ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Hud;
using ZenreVex.Poker;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.ParseAndProcess
{
    public partial class Hand
    {
        /// <summary>
        /// Gives null both when GetValue yields no list and when the player's list is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ActionInHand GetPlayerLastAction(Dictionary<string, List<ActionInHand>> playersActions,
            string nickname)
        {
            var actions = playersActions.GetValue(nickname);
            return actions?.LastOrDefault();
        }

        /// <summary>
        /// SingleOrDefault throws if two players share a seat, so seat numbers must be unique; an
        /// empty seat gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerInHand GetPlayer(int seatNmb) => Players.SingleOrDefault(x => x.SeatNmb == seatNmb);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ContainsPlayer(string nickname) => FindPlayer(nickname) != null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerInHand FindPlayer(string nickname)
        {
            // A null nickname returns null without scanning; duplicate nicknames make
            // SingleOrDefault throw.
            return nickname == null ? null : Players.SingleOrDefault(x => x.Nickname == nickname);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerInHand FindPlayer(Positions pos) => Players.SingleOrDefault(x => x.Position == pos);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PlayerInHand> GetPlayers(IEnumerable<string> nicknames)
        {
            return nicknames.ToList(FindPlayer);
        }

        /// <summary>
        /// Matches on the IsHero flag and throws on more than one hero, unlike GetHero, which
        /// matches Heroname and takes the first match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerInHand GetUser() => Players.SingleOrDefault(x => x.IsHero);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StreetData GetStreetData(Streets street)
        {
            // Preflop sits at index 0 and each later street at its enum value minus 2, so
            // StreetDatas must hold streets in order without gaps; an index past the end yields
            // null instead of throwing.
            var streetIndex = street == Streets.Preflop ? 0 : (int)street - 2;
            return StreetDatas.Count <= streetIndex ? null : StreetDatas[streetIndex];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Card> GetCardsOnStreet(Streets street)
        {
            // Preflop has no board cards, and a street beyond LastStreet has not been dealt, so
            // both give null. The flop returns its card list, or an empty list, and later streets
            // wrap their single card.
            if (LastStreet < street || street == Streets.Preflop)
                return null;
            var streetData = GetStreetData(street);
            return street == Streets.Flop
                ? streetData.StreetBoardCards ?? new List<Card>()
                : new List<Card> { streetData.BoardStreetCard };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Card> GetCardsOnBoard(Streets street)
        {
            var boardCards = new List<Card>();
            // Walks the enum from flop up to the requested street, treating null results as empty,
            // so the river gives flop cards then turn then river; asking for preflop skips the
            // loop and returns an empty list.
            for (var i = (int)Streets.Flop; i <= (int)street; i++)
                boardCards.AddRange(GetCardsOnStreet((Streets)i) ?? new List<Card>());

            return boardCards;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerInHand GetHero() => Heroname == null
            ? null
            : Players.FirstOrDefault(x => x.Nickname == Heroname);

        /// <summary>
        /// Searches only preflop actions; the null-conditional skips null entries in the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionInHand GetPlayersFirstAction(string nickname) =>
            GetStreetData(Streets.Preflop).Actions.FirstOrDefault(x => x?.Nickname == nickname);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionInHand GetPlayersLastAction(string nickname) =>
            GetAllActions().LastOrDefault(x => x?.Nickname == nickname);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<ActionInHand> GetPlayersActionsOnStreet(string nickname, Streets street)
        {
            // Finds the street by its Street value rather than by index, and a missing street
            // gives an empty sequence; the Where is lazy and is evaluated when enumerated.
            var actions = StreetDatas.FirstOrDefault(x => x.Street == street)
                ?.Actions.Where(x => x.Nickname == nickname);

            return actions ?? Enumerable.Empty<ActionInHand>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionInHand GetPlayersAction(string nickname, int actionIndex)
        {
            // actionIndex is zero-based over the player's actions across all streets; ElementAt
            // throws when it is past the player's last action.
            return GetAllActions()
                .Where(x => x.Nickname == nickname).ElementAt(actionIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionInHand GetPlayersLastActionOnStreet(string nickname, Streets street)
        {
            // Skips street data whose Actions is null; gives null when no such street exists or
            // the player did not act on it.
            var streetData = StreetDatas.FirstOrDefault(x => x.Street == street && x.Actions != null);
            if (streetData != null)
            {
                return streetData.Actions.LastOrDefault(x => x.Nickname == nickname);
            }

            return null;
        }

        public ActionInHand FirstAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetAllActions().FirstOrDefault();
        }

        /// <summary>
        /// Concatenates actions in StreetDatas list order, lazily, so later changes to the lists
        /// show up on enumeration.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<ActionInHand> GetAllActions() => StreetDatas.SelectMany(x => x.Actions);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetPlayersOnStreet(Streets street)
        {
            var streetData = GetStreetData(street);
            return streetData?.GetPlayersOnStreet().ToList();
        }

        /// <summary>
        /// Tournaments are measured by buy-in, cash games by big blind amount.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetLimit() => IsTourney ? TournamentInfo.BuyIn : BBAmount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StreetData GetOrCreateStreetData(Streets street)
        {
            // A new entry is appended at the end, so streets must be created in order for
            // GetStreetData's index arithmetic to find them.
            var streetData = StreetDatas.FirstOrDefault(x => x.Street == street);
            if (streetData == null)
            {
                streetData = new StreetData
                {
                    Street = street
                };
                StreetDatas.Add(streetData);
            }

            return streetData;
        }

        /// <summary>
        /// Falls back to the full player count when no action has been recorded yet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetPlayersLeftBeforeLastAction() => (byte)(LastAction?.PlayersLeftInHand ?? Players.Count);

        /// <summary>
        /// Sums only the posted small and big blind amounts of every player.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetInitialPot() => Players.Sum(x => x.PostedSmallBlindAmount + x.PostedBigBlindAmount);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsLastActionHerosFold()
        {
            // Compares against HeroPlayerByConfig rather than Heroname.
            return LastAction != null && LastAction.Nickname == HeroPlayerByConfig?.Nickname &&
                   LastAction.Type == ActionTypes.Fold;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Hand CloneByParsingHh()
        {
            // Builds a new Hand by parsing the stored history text again instead of copying
            // fields.
            var strokes = HH.GetStrokes();
            return FromHandHistory(HH, strokes, null, HhFormatRoom, false, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveActionUntil(ActionInHand lastAction)
        {
            // Actions up to and including lastAction stay; once it is seen, every later action on
            // this and later streets is removed. Each Actions list is copied with ToList so
            // removing while iterating is allowed, and emptied streets are kept.
            var canRemove = false;
            foreach (var streetData in StreetDatas)
                foreach (var action in streetData.Actions.ToList())
                {
                    if (action == lastAction)
                    {
                        canRemove = true;
                        continue;
                    }

                    if (canRemove)
                        streetData.Actions.Remove(action);
                }

            LastAction = lastAction;
            LastStreetWithAction = lastAction.Street;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveAllStreetDatasUntil(Streets lastStreet)
        {
            // The list is copied so streets after lastStreet can be removed during the loop; each
            // kept street with actions overwrites LastAction, leaving the last action of the
            // latest kept non-empty street.
            foreach (var streetData in StreetDatas.ToList())
            {
                if (streetData.Street > lastStreet)
                    StreetDatas.Remove(streetData);
                else
                {
                    if (streetData.Actions.Count > 0)
                        LastAction = streetData.Actions.Last();
                }
            }

            LastStreet = lastStreet;
            LastStreetWithAction = LastAction.Street;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveAllStreetDatas()
        {
            // Players are left untouched; only the street data and street markers return to their
            // starting values.
            IsInInitialState = true;
            StreetDatas.Clear();
            LastStreet = Streets.Preflop;
            LastStreetWithAction = Streets.Preflop;
        }

        /// <summary>
        /// A small blind posted out of queue is excluded from the player's bet total.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetTotalBetInHand(PlayerInHand player) =>
            player.InvestmentInHand - (player.PostedSmallBlindOutOfQueue ? SBAmount : 0);


        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDistanceAgainstClock(int val1, int val2, int count)
        {
            // Counts steps from val2 to val1 around a circle of count seats; for example val1 1,
            // val2 4, count 6 gives 1 + 6 - 4 = 3, and val1 4, val2 1 gives 3 directly.
            if (val1 >= val2)
                return val1 - val2;

            return val1 + count - val2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogInitialState(Session ses)
        {
            // Passes InitialAttribute as the filter, so only members marked with it are logged
            // under "hand[Initial]".
            ses.LogObjectByAttrtibutes("hand[Initial]", this, typeof(InitialAttribute));
        }

        /// <summary>
        /// The parameter shares its type's name; the call resolves to the parameter instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Hits(GameType GameType) => GameType.Hits(this);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveSitoutedPlayers()
        {
            // Removes in place, which shifts the list indexes used by GetPlayerPosition and
            // GetNextButton.
            Players.RemoveAll(x => x.IsSittingOut);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetNearestStackStrategyStacksize(double stacksize)
        {
            // Snaps to 100, 50 or 40 big blinds; with BBAmount 2, a stack of 170 (85bb) gives 200,
            // 100 (50bb) gives 100 and 60 (30bb) gives 80.
            if (stacksize >= BBAmount * 80)
                return 100 * BBAmount;
            if (stacksize >= BBAmount * 45)
                return 50 * BBAmount;

            return 40 * BBAmount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Hand InitTableHwnd()
        {
            // The table lookup runs only while the handle is unset; returning this allows chained
            // calls.
            if (TableHwnd == IntPtr.Zero)
                TableHwnd = Workflow.Get<IFindTable>().FindTable(this);

            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsTheSame(Hand other)
        {
            return other != null && other.GameNumber == GameNumber && Room == other.Room;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetStreetBetEffectieStack(string nickname, Dictionary<string, CurrentActionData> curData) =>
            Math.Min(curData[nickname].Stacksize,
                curData.Values.Where(x => !x.Player.IsFolded).Max(x => x.BetAmount) - curData[nickname].BetAmount);

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ActionInHand NextAggressorAction(ActionInHand action, List<ActionInHand> actions)
        {
            // A fold has no follow-up aggressor. The scan starts after the action, skips the same
            // player's later actions and returns the first other action that is not a fold or is
            // marked IsNotFirstIn.
            if (action.Type == ActionTypes.Fold)
                return null;
            for (var i = actions.IndexOf(action) + 1; i < actions.Count; i++)
            {
                if (actions[i].Nickname == action.Nickname)
                    continue;
                if (actions[i].IsNotFirstIn || actions[i].Type != ActionTypes.Fold)
                    return actions[i];
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Positions GetPlayerPosition(PlayerInHand player)
        {
            // Heads-up, the button posts the small blind and the other player is the big blind.
            if (Players.Count == 2)
                return player.SeatNmb == ButtonSeatNmb ? Positions.SB : Positions.BB;
            if (player.SeatNmb == ButtonSeatNmb)
                return Positions.BTN;

            // Positions come from indexes in Players list order. The two blocks below handle the
            // blinds wrapping past the list end when the button is last or second to last.
            var heroPos = Players.IndexOf(player);
            var buttonPos = Players.IndexOf(x => x.SeatNmb == ButtonSeatNmb);
            var posDiff = buttonPos - heroPos;

            if (buttonPos == Players.Count - 1)
            {
                if (heroPos == 0)
                    return Positions.SB;
                if (heroPos == 1)
                    return Positions.BB;
            }

            if (buttonPos == Players.Count - 2)
            {
                if (heroPos == Players.Count - 1)
                    return Positions.SB;
                if (heroPos == 0)
                    return Positions.BB;
            }

            if (posDiff == -1)
                return Positions.SB;
            if (posDiff == -2)
                return Positions.BB;

            // Since + binds tighter than <<, the value is 1 << (distance + 2); for example six
            // players, button at index 4 and player at 1 give distance 3 and value 32.
            var positionNmb = GetDistanceAgainstClock(buttonPos, heroPos, Players.Count);

            return (Positions)(1 << positionNmb + 2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PlayerInHand GetNextButton()
        {
            // Steps forward from the current BTN in list order, wrapping around, to the first
            // player with chips left at hand end; throws when nobody else qualifies.
            var prevBtnIndex = Players.IndexOf(x => x.Position == Positions.BTN);
            for (var i = 1; i < Players.Count; i++)
            {
                var index = prevBtnIndex + i;
                if (index >= Players.Count)
                    index -= Players.Count;
                if (Players[index].StacksizeOnHandsEnd > 0)
                    return Players[index];
            }

            throw new InvalidOperationException("Can't find next button");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Range GetRangeOfRaiseTo(ActionInHand action)
        {
            // Bet ranges from one big blind, and check from zero, up to EffStacksizeAmongVpiped.
            // Raise starts at twice the previous non-fold effective amount, or 2 big blinds
            // without one, capped by EffStacksize and rounded. Fold and call range from the amount
            // to call, capped by stack, up to the stack; other types throw.
            return action.Type switch
            {
                ActionTypes.Bet => new Range(BBAmount, action.EffStacksizeAmongVpiped),
                ActionTypes.Check => new Range(0, action.EffStacksizeAmongVpiped),
                ActionTypes.Raise => new Range(
                    Math.Min(action.PreviousNonFoldAction == null
                            ? 2 * BBAmount
                            : 2 * action.PreviousNonFoldAction.AmountEff,
                        action.EffStacksize).RoundDeviation(),
                    action.EffStacksize),
                ActionTypes.Fold or ActionTypes.Call => new Range(Math.Min(action.AmountToCall, action.Stacksize),
                    action.Stacksize),
                _ => throw new ArgumentException()
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private double RaiseSizeFormula(double minValue) => IsLimit ? minValue + 2 * BBAmount : minValue * 2;
    }
}
