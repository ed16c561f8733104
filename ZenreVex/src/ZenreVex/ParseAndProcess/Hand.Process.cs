/*
 * Turns a parsed poker hand into derived statistics in a single pass. It first validates the hand,
 * applies the stack cap, drops absent players and assigns seat positions and blinds. It then
 * replays every street's actions against a per-player running state of stack, current bet and
 * street-start stack, and stamps each action with pot, stack, position and raise-range figures.
 * After the replay it settles uncalled bets, end-of-hand stacks, next-hand estimates, tournament
 * places and rake. For hands that reach showdown with an all-in before the river, it builds side
 * pots and all-in EV. Process may run only once per Hand, because IsProcessed is set before any
 * work is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Poker;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Hud;

namespace ZenreVex.ParseAndProcess;

public partial class Hand
{
    /// <summary>
    /// The attribute stops the JIT from inlining this method into its callers. The method returns
    /// the same instance so a call can be chained.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Hand Process(IRegHelper iRegHelper)
    {
        // Rejects a null helper here, before IsProcessed is set. A bad argument therefore does not
        // leave the hand marked as processed.
        if (iRegHelper == null) throw new ArgumentNullException(nameof(iRegHelper));
        // The flag is set before the try block, so a hand whose processing throws still counts as
        // processed and cannot be run again.
        if (IsProcessed) throw new InvalidOperationException("Hand is already processed");
        IsProcessed = true;
        #region Hand initialization

        try
        {
            #region checks
            // These checks turn a hand that cannot be analysed into an exception. The catch at the
            // end wraps that exception and logs it. A zero big blind is rejected because nearly
            // every ratio below divides by BBAmount.
            if (Players.Count == 1) throw new InvalidOperationException("Players.Count == 1");
            if (GameTypeOption == null)
                throw new InvalidOperationException("GameTypeOption is null");
            if (BBAmount.IsAlmostZero())
                throw new InvalidOperationException("BBAmount is zero");
            #endregion
            // Only complete, non-dynamic hands have their timestamp shifted for the room.
            if (IsDynamic == false)
                DatePlayed = TimeShiftHelper.GetShifted(DatePlayed, Room);
            // Under a cap, no stack may exceed the cap amount: 20 big blinds, or 30 for the one
            // room tested. For example, a big blind of 0.5 with multiplier 20 gives a cap of 10,
            // and a 25-chip stack is treated as 10.
            if (IsCap)
            {
                this.CapAmount = ((Room == Rooms.WinningPokerNetwork ? 30 : 20) * this.BBAmount).RoundDeviation();
                foreach (var player in Players)
                {
                    player.InitialStacksize = Math.Min(this.CapAmount, player.InitialStacksize);
                }
            }
            else
            {
				// MaxValue makes every later Math.Min(CapAmount, …) a no-op for uncapped hands.
				this.CapAmount = Double.MaxValue;
			}
			// Cash hands drop sitting-out players. Tournament hands keep them because their blinds
			// and antes still count.
			if (IsTourney == false) RemoveSitoutedPlayers();
            if (IsDynamic == false && IsPartial == false && IsTourney == false && StreetDatas != null &&
                StreetDatas.Count > 0)
            {
                // Players with a zero or negative starting stack are dropped only in complete cash
                // hands that have street data, and only for the listed formats or when a converter
                // was used.
                if (HhFormatRoom == Rooms.PartyPoker || HhFormatRoom == Rooms.Winamax || HhFormatRoom == Rooms.WinningPokerNetwork || HhFormatRoom == Rooms.Pacific || Converter != null)
                    Players.RemoveAll(x => x.InitialStacksize <= 0);

            }
            // Sorts by seat number. Position assignment below depends on Players being in seat
            // order, because it counts seats away from the big blind by list index.
            Players.Sort(
                new ComparerLamda<PlayerInHand>(x => x.SeatNmb, x => x.SeatNmb.GetHashCode(), true));

            // Positions are computed from blinds only for complete hands, for that one format, or
            // for live hands. Other dynamic hands keep the positions they already carry.
            if (IsDynamic == false || HhFormatRoom == Rooms.PartyPoker || IsLive)
            {
                // Finds the big blind by the player who posted it in turn.
                var bbIndex = Players.IndexOf(x => x.PostedBigBlindFirst);
                if (bbIndex == -1)
                {
                    // If nobody posted the big blind in turn, the big blind is taken as two seats
                    // after the small blind, or one seat after it heads-up, wrapping past the end.
                    // For example, with 6 players and the small blind at index 5, the big blind
                    // index is 7 − 6 = 1.
                    var bbNmb = Players.IndexOf(x => x.PostedSmallBlindFirst);
                    bbIndex = Players.Count > 2 ? bbNmb + 2 : bbNmb + 1;
                    if (bbIndex >= Players.Count)
                        bbIndex = bbIndex - Players.Count;
                }

                if (bbIndex == -1) throw new InvalidOperationException("Can't find BB position");

                // Each position is a single bit whose exponent is the number of seats counted
                // backwards from the big blind. With 6 players and bbIndex 2, index 2 gets 1<<0,
                // index 1 gets 1<<1, index 0 gets 1<<2, and index 3 wraps to 1<<(6+2−3) = 1<<5.
                // With a straddle, the seat right after the big blind is labelled Straddle
                // instead.
                for (var i = 0; i < Players.Count; i++)
                {
                    var player = Players[i];
                    player.PositionIndex = i;
                    if (HasStraddle && bbIndex - i == -1)
                        player.Position = Positions.Straddle;
                    else
                        player.Position = bbIndex - i >= 0 ? (Positions)(1 << (bbIndex - i)) : (Positions)(1 << (Players.Count + bbIndex - i));
                    // Tournament hands in that format get their blind-posting flags from the
                    // computed positions instead of the reverse.
                    if (HhFormatRoom == Rooms.PartyPoker && IsTourney)
                    {
                        if (player.Position == Positions.BB) Players[i].PostedBigBlindFirst = true;
                        else if (player.Position == Positions.SB) Players[i].PostedSmallBlindFirst = true;
                    }
                    // Heads-up, the small blind holds the button. Otherwise the button seat is the
                    // dealer.
                    player.IsDealer = Players.Count == 2
                        ? player.Position == Positions.SB
                        : player.Position == Positions.BTN;
                }
            }

            // With no configured name, the parsed hero is used. A configured name that is not
            // seated leaves HeroPlayerByConfig null, and the later hero-by-config logic checks for
            // that.
            var heronameInConfig = ConfigRooms.I.GetHeroname(Room);
            {
                HeroPlayerByConfig = string.IsNullOrWhiteSpace(heronameInConfig)
                    ? HeroPlayer
                    : Players.FirstOrDefault(x => x.Nickname == heronameInConfig);
            }
            Players.ForEach(player => player.IsHud = true);
            foreach (var playerInHand in Players)
            {
                // M is the total of antes and blinds posted before any action, out-of-queue blinds
                // included. For example, blinds of 0.5 and 1 plus six antes of 0.1 give M = 2.1,
                // and every "InM" ratio below divides by this value.
                M += playerInHand.PostedAnteAmount + playerInHand.PostedBigBlindAmount + playerInHand.PostedSmallBlindAmount;
                if (playerInHand.PostedSmallBlindOutOfQueue)
                    M += SBAmount;
                if (playerInHand.PostedBigBlindOutOfQueue)
                    M += BBAmount;
            }

            var currentActionsDatas = new Dictionary<string, CurrentActionData>();
            var seats = new List<Positions>();
            foreach (var player in Players)
            {
                // Starting stacks are expressed in big blinds and in M. A 100-chip stack with a
                // 1-chip big blind and M = 2.1 gives 100 and about 47.6.
                player.InitialStacksizeInBB = (player.InitialStacksize / BBAmount).RoundDeviation();
                player.InitialStacksizeInM = (player.InitialStacksize / M).RoundDeviation();
                // In tournaments every player counts as active, sitting out or not.
                if (!player.IsSittingOut || IsTourney)
                    ActivePlayersCount++;
                Chipsum += player.InitialStacksize;
				// Money committed before the first action: the big blind's blind, the small
				// blind's blind only if it was posted in turn, and the ante. Out-of-queue blinds
				// and the straddle are added next. For example, a big blind of 1 with an ante of
				// 0.1 commits 1.1.
				var stacksizeBeforeHand = ((player.Position == Positions.BB ? player.PostedBigBlindAmount : player.Position == Positions.SB && player.PostedSmallBlindFirst ? player.PostedSmallBlindAmount : 0) + player.PostedAnteAmount).RoundDeviation();
				if (player.PostedBigBlindOutOfQueue) stacksizeBeforeHand += BBAmount;
				if (player.PostedSmallBlindOutOfQueue) stacksizeBeforeHand += SBAmount;
				if (player.PostedStraddle) stacksizeBeforeHand += Straddle;

                // Seeds the running state for each player. Continuing the example from a 100
                // stack: Stacksize 98.9, BetAmount 1.0 (antes and an out-of-queue small blind are
                // dead money, not part of the bet), and InitialStacksizeOnStreet 99.9. Add throws
                // if two players share a nickname.
                currentActionsDatas.Add(player.Nickname,
                    new CurrentActionData
                    {
                        Player = player,
                        Stacksize = (player.InitialStacksize - stacksizeBeforeHand).RoundDeviation(),
                        BetAmount = (stacksizeBeforeHand - player.PostedAnteAmount - (player.PostedSmallBlindOutOfQueue ? SBAmount : 0)).RoundDeviation(),
                        InitialStacksizeOnStreet = (player.InitialStacksize - player.PostedAnteAmount).RoundDeviation(),
                    });
                // Total investment starts from the pre-action commitments. Each action adds to it.
                player.InvestmentInHand = stacksizeBeforeHand;
                if (player.IsCardsKnown)
                {
                    HasKnownCards = true;
                    player.PreflopCardsNmb = player.PocketCards.GetPreflopCellNmb();
                }
                player.ActionStamps = new Dictionary<Streets, string>();
                player.IsHero = player.Nickname == Heroname;
                if (player.IsHero)
                {
                    HeroPosition = player.Position;
                    HerosPositionInNextHand = HeroPosition.GetNextPosition(Players.Count, HasStraddle);
                }

                // Caches each nickname's regular status once per hand. The hero chosen from config
                // always counts as a regular. Later action and player flags read from this
                // dictionary.
                DicNickname_IsReg.Add(player.Nickname, iRegHelper != null && (player == HeroPlayerByConfig || iRegHelper.IsReg(player.Nickname, Room, GameTypeOption)));

                // Defaults that actions in the replay overwrite: a player who never acts keeps
                // River as last action street and Preflop as last seen street.
                player.LastActionStreet = Streets.River;
                player.LastSeenStreet = Streets.Preflop;

                if (player.PostedBigBlindOutOfQueue)
                    SomebodyPostedBbOutOfQueue = true;
                // The big blind player and the straddler are remembered for the walk handling
                // after the replay.
                if (player.Position == Positions.BB)
                    PlayerOnBB = player;
                else if (player.PostedStraddle)
                    PlayerOnStraddle = player;
                // In that format, a small blind posted in turn by someone not in the SB position
                // is added to that player's investment, although it is not part of their current
                // bet.
                if (HhFormatRoom == Rooms.Winamax && player.PostedSmallBlindFirst && player.Position != Positions.SB)
                    player.InvestmentInHand += SBAmount;
                seats.Add(player.Position);
            }

            // The player with the largest position value is marked as first to act. Under the bit
            // encoding above, that is the seat after the big blind in seat order when no Straddle
            // label is involved.
            FirstPlayerToAct = Players.WithMaxValue(x => x.Position);
            FirstPlayerToAct.IsFirstToActInHand = true;

            // The running pot starts with the posted blinds and antes. The second counter collects
            // only the current street's additions and is reset after each street's rake.
            var potAmount = M;
            var potAmountWithoutRake = M;
            var activePlayers = new HashSet<string>();
            var actions = new Dictionary<string, List<ActionInHand>>();
            IsInInitialState = StreetDatas.Count == 0 || StreetDatas[0].Actions.Count == 0;
            var heroLeftInHand = HasHero;
            var heroByConfigLeftInHand = HeroPlayerByConfig != null;

            var openRaisePreflop = false;
            var _3betPreflop = false;
            var _01betPreflop = false;

            // True when no street has any action, so the hand was decided by the blinds alone.
            // Several settlement rules below depend on this flag.
            IsAutoAllinAfterBlinds =
                StreetDatas.All(x => x.Actions == null || x.Actions.Count == 0);

            var allinNicknames = new List<string>();
            foreach (var streetData in StreetDatas)
            {
                #region Initialize each bettinground

                // Records how many players were already all-in when this street starts.
                streetData.PlayersInAllinCount = allinNicknames.Count;
                LastStreet = streetData.Street;

                if (streetData.StreetBoardCards != null)
                    Board += streetData.StreetBoardCards.AggregateToStr(c => c.Abbreviation);
                // Exactly two players are still in the hand when the flop starts, so both are
                // marked heads-up on the flop.
                if (streetData.Street == Streets.Flop && currentActionsDatas.Count == 2)
                {
                    currentActionsDatas.ForEach(x =>
                    {
                        x.Value.Player.WasHuOnFlop = true;
                    });
                }
                if (streetData.Street != Streets.Preflop)
                    currentActionsDatas.ForEach(SetPlayerLeftCountByStreet);
                // On postflop streets each remaining player's street-start stack becomes their
                // current stack, so effective stacks are measured from this street's start.
                if (streetData.Street != Streets.Preflop)
                    foreach (var kv in currentActionsDatas)
                        kv.Value.InitialStacksizeOnStreet = kv.Value.Stacksize;

                // In that format, players who never put chips in voluntarily preflop are dropped
                // from the postflop running state.
                if (HhFormatRoom == Rooms.PartyPoker && streetData.Street != Streets.Preflop)
                    foreach (var playerInHand in Players.Where(x => x.DidVpip == false))
                        currentActionsDatas.RemoveIfExists(playerInHand.Nickname);

                // A street with no actions still gets bookkeeping. In dynamic hands the previous
                // street's last action gets a next player: the unfolded player farthest from the
                // button. In complete hands the street's starting pot is the running pot minus any
                // returned bets.
                if (streetData.Actions.Count == 0)
                {
                    if (IsDynamic && streetData.Street != Streets.Preflop)
                    {
                        var prevStreetData = StreetDatas.PreviousTo(streetData);
                        if (prevStreetData.Actions.Count > 0)
                            prevStreetData.Actions.Last().NextPlayerToAct = Players.Where(x => x.IsFolded == false).WithMaxValue(x => x.Position.DistanceToBtn());
                    }
                    if (streetData.Street != Streets.Preflop)
                    {
                        if (!IsDynamic)
                        {
                            streetData.InitialPot = potAmount;
                            Players.Where(x => x.ReturnedBet > 0).ForEach(playerInHand =>
                            {
                                streetData.InitialPot -= playerInHand.ReturnedBet;
                            });
                            streetData.InitialPotInBB = (streetData.InitialPot / BBAmount).RoundDeviation();
                        }
                    }
                    // A preflop street with no actions counts one active player.
                    if (streetData.Street == Streets.Preflop)
                        streetData.ActivePlayersCount++;
                    continue;
                }

                LastStreetWithAction = streetData.Street;
                var isNotFirstIn = new List<string>();
                // The street's starting pot already includes the previous streets' rake
                // deductions.
                streetData.InitialPot = potAmount;
                streetData.InitialPotInBB = (potAmount / BBAmount).RoundDeviation();
                var currentStreet = streetData.Street;
                var notFoldHappened = false;
                ActionInHand prevAction = null;
                var alreadyRaises = false;
                // Preflop starts as if aggression has already happened, because the blinds are
                // bets. Postflop, the first voluntary chips are a bet.
                var alreadyAggrHappened = streetData.Street == Streets.Preflop;

                // Raise sizing state: maxCommit is the largest total bet on the street and
                // prevCommit is the largest raise increment so far. Preflop both start at the big
                // bet, so the minimum first raise is twice that.
                var prevCommit = (streetData.Street == Streets.Preflop) ? PreflopBigBet : 0;
                var maxCommit = (streetData.Street == Streets.Preflop) ? PreflopBigBet : 0;

                var streetRaises = 0;
                string actionStamp = null;

                for (var i = 0; i < streetData.Actions.Count; i++)
                {
                    #region Each action processing

                    var action = streetData.Actions[i];
                    // Any non-fold action on any street counts as a voluntary action. Without one,
                    // the hand is settled as a walk after the replay.
                    if (action.Type != ActionTypes.Fold)
                        SomebodyDidVip = true;
                    LastAction = action;
                    var playerData = FindPlayer(action.Nickname);
                    // The indexer throws if the actor already folded or was removed from the
                    // running state. The catch wraps that failure as a hand processing error.
                    var currentActionData = currentActionsDatas[action.Nickname];

                    // The hero flags record whether the hero is still in the hand before this
                    // action. The hero's own fold clears them only for the actions that follow.
                    action.IsHero = HasHero && action.Nickname == Heroname;
                    action.IsHeroLeftInHand = heroLeftInHand;
                    action.IsHeroByConfigLeftInHand = heroByConfigLeftInHand;

                    if (action.IsHero && action.Type == ActionTypes.Fold)
                        heroLeftInHand = false;
                    if (heroByConfigLeftInHand && action.Nickname == HeroPlayerByConfig.Nickname && action.Type == ActionTypes.Fold)
                        heroByConfigLeftInHand = false;

                    #region Fix actiontype

                    if (IsDynamic == false)
                    {
                        // An all-in with no parsed type gets its type from the betting state.
                        // Before any aggression it is a bet. If the new total does not exceed the
                        // largest current bet it is a call; otherwise it is a raise. For example,
                        // a player who has bet 2 and goes all-in for 3 more, against a largest bet
                        // of 6, totals 5 and is a call.
                        if (action.ParsedData.Type == null && action.ParsedData.IsAllin != null && action.ParsedData.IsAllin == true)
                        {
                            if (alreadyAggrHappened == false) action.Type = ActionTypes.Bet;
                            else if (currentActionData.BetAmount + action.Amount <= currentActionsDatas.Values.Max(x => x.BetAmount)) action.Type = ActionTypes.Call;
                            else
                            {
                                action.Type = ActionTypes.Raise;
                                if (HhFormatRoom == Rooms.IPoker)
                                    action.Amount = (action.Amount + currentActionData.BetAmount).RoundDeviation();
                            }
                        }
                    }
                    // These formats record a raise as the amount added. Adding the player's
                    // current bet turns it into the raise-to total used everywhere below. Dynamic
                    // hands are converted only once.
                    if (HhFormatRoom == Rooms.PartyPoker || HhFormatRoom == Rooms.Pacific || HhFormatRoom == Rooms.WinningPokerNetwork)
                    {
                        if (action.Type == ActionTypes.Raise)
                        {
                            if (IsDynamic == false || action.IsDynamicallyProcessed == false)
                                action.Amount = (action.Amount + currentActionData.BetAmount).RoundDeviation();
                        }
                    }


                    // Calls from the listed caption sources carry the call total, so the current
                    // bet is subtracted to get the amount added.
                    if (IsDynamic && !action.IsDynamicallyProcessed)
                    {
                        if (action.Type == ActionTypes.Call)
                            if (SideSoftware == SideSoftware.StarsCaption || SideSoftware == SideSoftware.PacificCaption || SideSoftware == SideSoftware.PacificCaption2)
                            {
                                action.Amount = (action.Amount - currentActionData.BetAmount).RoundDeviation();
                            }
                    }
                    // In that format, a preflop raise by a player who posted an out-of-queue small
                    // blind includes that dead blind, which is removed here.
                    if (HhFormatRoom == Rooms.Winamax && currentActionData.Player.PostedSmallBlindOutOfQueue && action.Type == ActionTypes.Raise && streetData.Street == Streets.Preflop)
                    {
                        if (IsDynamic == false || action.IsDynamicallyProcessed == false)
                            action.Amount -= SBAmount;
                    }
                    // A capped action with no parsed type becomes a check after aggression, or a
                    // bet before it.
                    if (HhFormatRoom == Rooms.WinningPokerNetwork && IsCap)
                    {
                        if (action.ParsedData.Type == null
                            && action.ParsedData.IsCapped != null && action.ParsedData.IsCapped == true)
                            action.Type = alreadyAggrHappened
                                ? ActionTypes.Check
                                : ActionTypes.Bet;
                    }
                    #endregion

                    streetData.LastActionType = action.Type;
                    if (streetData.Street == Streets.Preflop)
                    {
                        // Preflop, each action stores the sequence of action abbreviations before
                        // it, and the stamp then grows by this action. The first-action pass after
                        // the loop turns this stored prefix into the player's preflop situation.
                        action.PreviousActionStamp = actionStamp;
                        actionStamp += action.Type.ToShortAbr();
                    }

                    action.InitialPotOnStreet = streetData.InitialPot;
                    action.ShortAbbr = action.Type.ToShortAbr();
                    action.IndexOnStreet = i;
                    // Stack ratios are taken before this action's chips leave the stack.
                    action.Stacksize = currentActionsDatas[action.Nickname].Stacksize;
                    action.StacksizeToInitialPot = (currentActionsDatas[action.Nickname].Stacksize / streetData.InitialPot).RoundDeviation();
                    action.StacksizeInBB = (currentActionsDatas[action.Nickname].Stacksize / BBAmount).RoundDeviation();
                    action.StacksizeInM = (currentActionsDatas[action.Nickname].Stacksize / M).RoundDeviation();
                    action.PotBeforeAction = potAmount;
                    action.IsReg = DicNickname_IsReg[action.Nickname];
                    action.IsFish = action.IsReg == false;
                    // True when the actor is not a regular, or when at least two regulars are
                    // still in the hand, the actor included.
                    action.IsFishOrAtLeast2RegsLeft =
                        action.IsFish
                        || currentActionsDatas.Keys.Count(x => DicNickname_IsReg[x]) >= 2;
                    action.DoesOnlyUserLeftAsOpponent = HeroPlayerByConfig != null && currentActionsDatas.Count == 2
                                                                                   && action.Nickname != HeroPlayerByConfig.Nickname
                                                                                   && currentActionsDatas.Any(x => x.Key == HeroPlayerByConfig.Nickname);

                    // A regular's action counts as reg-versus-fish when no other player who has
                    // already acted and is still in is a regular. If nobody has acted yet, the
                    // rule falls back to fewer than two regulars remaining.
                    action.IsRegVsFishAction = !action.IsFish && !(activePlayers.Count > 0
                                                                       ? activePlayers.Any(x => action.Nickname != x && DicNickname_IsReg[x])
                                                                       : action.IsFishOrAtLeast2RegsLeft);
                    action.PlayersLeftInHand = (byte)currentActionsDatas.Keys.Count;
                    action.VillainsLeftInHand = currentActionsDatas.Where(x => x.Key != action.Nickname).Select(x => x.Key).ToList();
                    if (HasStraddle)
                        action.PostedStraddle = PlayerOnStraddle != null && action.Nickname == PlayerOnStraddle.Nickname;
                    // An action with no opponents left is treated as corrupt input and aborts
                    // processing.
                    if (action.VillainsLeftInHand.Count == 0)
                        throw new InvalidOperationException(
                            $"No players left except hero in hand when action on {currentStreet} {action}");
                    // The effective stack is the smaller of the actor's street-start stack and the
                    // largest opponent street-start stack, limited by the cap. Opponents in the
                    // Straddle position are excluded from the maximum. If every remaining opponent
                    // is a straddler, Max throws on the empty sequence.
                    var maxStackSizeOnStreetAmongOpponents =
                        currentActionsDatas.Where(kv => kv.Key != action.Nickname && kv.Value.Player.Position != Positions.Straddle)
                            .Max(kv => kv.Value.InitialStacksizeOnStreet);
                    action.EffStacksize =
                        Math.Min(CapAmount, Math.Min(currentActionsDatas[action.Nickname].InitialStacksizeOnStreet, maxStackSizeOnStreetAmongOpponents));
                    if (action.EffStacksize > currentActionData.InitialStacksizeOnStreet)
                        action.EffStacksize = currentActionData.InitialStacksizeOnStreet;
                    // Opponents still in the hand who are not sitting out and not straddling. When
                    // there are none, DefaultIfEmpty yields 0 and the effective stack among them
                    // becomes 0.
                    var vpipedVillians = currentActionsDatas
                        .Where(x => x.Key != action.Nickname && x.Value.Player.IsSittingOut == false && x.Value.Player.Position != Positions.Straddle).Select(x => x.Value).ToList();
                    action.EffStacksizeAmongVpiped = Math.Min(CapAmount, Math.Min(
                        currentActionsDatas[action.Nickname].InitialStacksizeOnStreet, vpipedVillians.Select(x => x.InitialStacksizeOnStreet).DefaultIfEmpty().Max()));
                    action.EffStacksizeAmongVpipedInBB = (action.EffStacksizeAmongVpiped / BBAmount).RoundDeviation();
                    action.EffStacksizeAmongVpipedInM = (action.EffStacksizeAmongVpiped / M).RoundDeviation();
                    if (currentStreet == Streets.Preflop && vpipedVillians.Count > 0)
                    {
                        // Preflop only, the actor is in position only if in position to every such
                        // opponent, and out of position only if to none of them. A mixed case
                        // leaves both flags false.
                        action.IsInPositionToPlayersVpiped = vpipedVillians.All(x => playerData.Position.IsInPosition(x.Player.Position, ActivePlayersCount, HasStraddle));
                        action.IsOutOfPositionToPlayersVpiped =
                            !action.IsInPositionToPlayersVpiped && vpipedVillians.All(x => playerData.Position.IsInPosition(x.Player.Position, ActivePlayersCount, HasStraddle) == false);
                    }

                    // The effective amount never exceeds the effective stack, so an overbet beyond
                    // what any opponent can match is counted only up to that stack.
                    action.AmountEff = action.Amount;
                    if (action.AmountEff > action.EffStacksize)
                        action.AmountEff = action.EffStacksize;

                    action.AmountToCall = GetStreetBetEffectieStack(action.Nickname, currentActionsDatas);
                    // When a call is owed, the pot is reduced by the street bets that are smaller
                    // than the actor's total after calling. For example, a pot of 10 holding bets
                    // of 2 and 6, with 6 to call from 0, becomes 10 − 2 = 8.
                    var potBeforeRaise = potAmount;
                    if (action.AmountToCall > 0)
                    {
                        var betAmountAfterCall = currentActionsDatas[action.Nickname].BetAmount +
                                                 action.AmountToCall;
                        potBeforeRaise = potAmount - currentActionsDatas.Values.Sum(x =>
                        {
                            if (x.BetAmount > 0 && x.BetAmount < betAmountAfterCall)
                                return x.BetAmount;
                            return 0;
                        });
                    }

                    action.EffPotBeforeAction = potBeforeRaise;

                    action.AmountToEffectiveStack = (action.AmountEff / action.EffStacksize).RoundDeviation();
                    action.AmountEffInBB = (action.AmountEff / BBAmount).RoundDeviation();
                    action.AmountEffInM = (action.AmountEff / M).RoundDeviation();
                    action.AmountToInitialPot = (action.AmountEff / streetData.InitialPot).RoundDeviation();
                    action.AmountToPot = (action.AmountEff / potBeforeRaise).RoundDeviation();
                    // Without a previous non-fold action on the street, or when that action's
                    // amount was zero, the ratio is MaxValue.
                    action.AmountToPrevAction = ((prevAction != null && prevAction.AmountEff.IsAlmostZero() == false)
                        ? action.AmountEff / prevAction.AmountEff
                        : double.MaxValue).RoundDeviation();
                    action.EffStacksizeInBB = (action.EffStacksize / BBAmount).RoundDeviation();
                    action.EffStacksizeInM = (action.EffStacksize / M).RoundDeviation();
                    action.EffStacksizeToInitPot = (action.EffStacksize / streetData.InitialPot).RoundDeviation();
                    action.EffStacksizeToPot = (action.EffStacksize / potBeforeRaise).RoundDeviation();
                    action.EffStacksizeToPrevAction = prevAction != null ? (action.EffStacksize / prevAction.AmountEff).RoundDeviation() : 0;
                    action.BetAmountEff = currentActionsDatas[action.Nickname].BetAmount;

                    // No-limit ranges: a check or bet preflop may raise from twice the big bet,
                    // limited by the stack, up to the effective stack. A postflop bet may range
                    // from one big blind to the effective stack. When the stack left after the
                    // current bet cannot cover the call, no raise is possible. Otherwise the
                    // minimum raise is the largest total bet plus the largest increment. For
                    // example, preflop with a big blind of 1 the minimum is 2; after a raise to 3
                    // it is 3 + 2 = 5.
                    if (IsLimit == false)
                    {
                        //pos raise range
                        if (action.Type == ActionTypes.Check || action.Type == ActionTypes.Bet)
                        {
                            if (streetData.Street == Streets.Preflop)
                                action.PossibleRaiseAmountRange = new Range(Math.Min(action.EffStacksize, 2 * PreflopBigBet), action.EffStacksize);
                            else
                            {
                                action.PossibleBetAmountRange = new Range(BBAmount, action.EffStacksize);
                            }
                        }
                        else if (action.EffStacksize - action.BetAmountEff <=
                                 action.AmountToCall)
                            action.IsRaisePossible = false;
                        else
                            action.PossibleRaiseAmountRange = new Range(
                                Math.Min(action.EffStacksize, maxCommit + prevCommit),
                                action.EffStacksize);
                    }
                    else
                    {
                        //limit raise range
                        if (action.Type == ActionTypes.Check || action.Type == ActionTypes.Bet)
                        {
                            // Limit ranges are single fixed values. Preflop, a raise is to twice
                            // the big bet. On the flop a bet is one big blind, and on later
                            // streets two, limited by the effective stack.
                            if (streetData.Street == Streets.Preflop)
                                action.PossibleRaiseAmountRange =
                                    new Range(Math.Min(action.EffStacksize, 2 * PreflopBigBet),
                                        Math.Min(action.EffStacksize, 2 * PreflopBigBet));
                            else
                            {
                                var minBetVal = Math.Min(
                                    action.Street == Streets.Flop ? BBAmount : 2 * BBAmount,
                                    action.EffStacksize);
                                action.PossibleBetAmountRange =
                                     new Range(minBetVal, minBetVal);
                            }
                        }
                        else if
                        (action.Type == ActionTypes.Raise)
                        {
                            // A limit raise is recorded as possible at exactly its own amount.
                            action.IsRaisePossible = true;
                            action.PossibleRaiseAmountRange = new Range(
                                Math.Min(action.EffStacksize, action.Amount),
                                Math.Min(action.EffStacksize, action.Amount));
                        }
                        else
                        {
                            // A limit call or fold allows a raise while fewer than four raises
                            // have been made on the street and the stack covers one more unit: one
                            // big blind up to the flop, two after. The raise size is the current
                            // bet plus two units, capped by the stack.
                            action.IsRaisePossible =
                                streetRaises < 4 &&
                                action.EffStacksize > (currentActionData.BetAmount +
                                                       (currentStreet.LessOrEqual(Streets.Flop)
                                                           ? BBAmount
                                                           : 2 * BBAmount));

                            if (action.IsRaisePossible)
                            {
                                var raiseAmount = Math.Min(action.EffStacksize, currentActionData.BetAmount +
                                                       (currentStreet.LessOrEqual(Streets.Flop)
                                                           ? 2 * BBAmount
                                                           : 4 * BBAmount));
                                action.PossibleRaiseAmountRange = new Range(raiseAmount, raiseAmount);
                            }
                        }
                    }
                    // Only bets and raises advance the raise count and the largest increment,
                    // which is the amount above the previous largest total.
                    if (action.Type == ActionTypes.Bet || action.Type == ActionTypes.Raise)
                    {
                        var betSize = (action.Type == ActionTypes.Call
                                ? action.BetAmountEff + action.Amount
                                : action.Amount) - maxCommit;
                        prevCommit = Math.Max(prevCommit, betSize);
                        streetRaises++;
                    }
                    // The largest total on the street includes calls, taken as the current bet
                    // plus the call amount.
                    maxCommit = Math.Max(maxCommit, action.Type == ActionTypes.Call ? currentActionsDatas[action.Nickname].BetAmount + action.Amount : action.Amount);

                    // This overrides every IsRaisePossible value set above. The flag now depends
                    // only on whether the raise range ends above zero. A raise that is not an
                    // all-in requires the range to start below the effective stack.
                    action.IsRaisePossible = action.PossibleRaiseAmountRange.Right > 0;
                    action.IsRaiseNotAllinPossible = action.IsRaisePossible &&
                                                     action.PossibleRaiseAmountRange.Left < action.EffStacksize;

                    // Calling counts as all-in when the current bet plus the amount to call equals
                    // the effective stack within 1e-6.
                    action.IsCallAllinPossible = (action.BetAmountEff +
                                                  action.AmountToCall).IsAlmostEqual(
                        action.EffStacksize, 1e-6);
                    action.IsCallNotAllinPossible = !action.IsCallAllinPossible;
                    action.Position = playerData.Position;
                    if (action.Type == ActionTypes.Fold)
                        playerData.FoldedBeforeShowdown = true;

                    // Raise amounts are raise-to totals, so the chips already bet are subtracted.
                    // Other action amounts are already increments. The action keeps the player's
                    // investment before this step.
                    var amountToInvest = (action.Amount - (action.Type == ActionTypes.Raise ? currentActionsDatas[action.Nickname].BetAmount : 0)).RoundDeviation();
                    currentActionsDatas[action.Nickname].Stacksize -= amountToInvest;
                    action.InvestmentInHand = playerData.InvestmentInHand;
                    playerData.InvestmentInHand += amountToInvest;
                    {
                        // Preflop actions before any raise had a chance to limp.
                        // NotFoldHappedBefore records whether anyone acted without folding earlier
                        // on this street.
                        if (streetData.Street == Streets.Preflop && alreadyRaises == false)
                        {
                            action.HadLimpOpportunity = true;
                        }
                        action.NotFoldHappedBefore = notFoldHappened;
                    }

                    // Until the first raise on the street, each action records whether a first
                    // raise was possible. The raise itself is marked as the first.
                    if (alreadyRaises == false)
                    {
                        if (action.Type == ActionTypes.Raise)
                        {
                            action.IsFirstRaiseActionOnStreet = true;
                            action.IsFirstRaiseActionOnStreetPossible = true;
                            alreadyRaises = true;
                        }
                        else
                            action.IsFirstRaiseActionOnStreetPossible = action.IsRaisePossible;
                    }

                    action.PreviousNonFoldAction = prevAction;

                    // The previous action is looked up across the whole hand, not only this
                    // street, so the link can span streets.
                    var previousSameNicknameAction = GetPlayerLastAction(actions, action.Nickname);
                    if (previousSameNicknameAction != null)
                    {
                        previousSameNicknameAction.NextPlayersAction = action;
                        action.IsNotFirstIn = true;
                    }

                    // On a player's first voluntary decision, their effective stack is the smaller
                    // of their own starting stack and the largest starting stack among unfolded
                    // opponents. A second value uses only opponents who already put chips in
                    // voluntarily. A result of zero leaves the field unset.
                    if (playerData.DidVpip == false)
                    {
                        var effStackOnFirstAction = 0d;
                        var effStackAmongVpipedOnFirstAction = 0d;
                        foreach (var player in Players)
                        {
                            if (player == playerData
                                || player.IsFolded)
                                continue;
                            if (player.InitialStacksize > effStackOnFirstAction)
                                effStackOnFirstAction = player.InitialStacksize;
                            if (player.DidVpip && player.InitialStacksize > effStackAmongVpipedOnFirstAction)
                                effStackAmongVpipedOnFirstAction = player.InitialStacksize;
                        }

                        if (effStackOnFirstAction > 0)
                            playerData.EffStackOnFirstAction = Math.Min(playerData.InitialStacksize, effStackOnFirstAction);
                        if (!effStackAmongVpipedOnFirstAction.IsAlmostZero())
                            playerData.EffStackAmongVpipedOnFirstAction = Math.Min(playerData.InitialStacksize, effStackAmongVpipedOnFirstAction);
                    }

                    // A fold removes the player from the running state, the seat list and the set
                    // of players who have acted. Their dynamic effective stack is computed first,
                    // because the data it reads is removed right after.
                    if (action.Type == ActionTypes.Fold)
                    {
                        playerData.IsFolded = true;
                        FoldedPlayers.Add(playerData);
                        playerData.StacksizeInBBDynamic = (playerData.StacksizeDynamic / BBAmount).RoundDeviation();
                        playerData.EffStacksizeInBBDynamic =
                            (Math.Min(currentActionsDatas[playerData.Nickname].InitialStacksizeOnStreet,
                                currentActionsDatas.Values
                                    .Where(x => x.Player.Nickname != playerData.Nickname && x.Player.IsSittingOut == false && x.Player.Position != Positions.Straddle)
                                    .Select(x => x.InitialStacksizeOnStreet)
                                    .DefaultIfEmpty(currentActionsDatas[playerData.Nickname].InitialStacksizeOnStreet).Max()) /
                             BBAmount).RoundDeviation();
                        currentActionsDatas.Remove(playerData.Nickname);
                        if (activePlayers.Contains(action.Nickname))
                            activePlayers.Remove(action.Nickname);
                        seats.Remove(playerData.Position);
                    }
                    else
                    {
                        // A preflop call before any raise is a limp.
                        if (action.Type == ActionTypes.Call && streetData.Street == Streets.Preflop && alreadyRaises == false)
                        {
                            action.IsLimp = true;
                        }
                        if (activePlayers.Contains(action.Nickname) == false)
                            activePlayers.Add(action.Nickname);
                        notFoldHappened = true;
                        prevAction = action;
                    }

                    playerData.LastActionStreet = currentStreet;
                    actions.AddOrAddToList(action.Nickname, action);
                    playerData.ActionStamps.AddOrAddToStr(currentStreet, action.Type.ToShortAbr());

                    if (action.Street == Streets.Preflop && action.Type != ActionTypes.Fold)
                        playerData.DidVpip = true;
                    // Non-raises add their effective amount to the pot and to the player's street
                    // bet. A raise adds only the difference over the existing bet and sets the bet
                    // to the raise total. For example, a player with 1 in who raises to 3 adds 2
                    // to the pot.
                    if (action.Type != ActionTypes.Raise)
                    {
                        if (action.AmountEff > 0)
                        {
                            potAmount = (potAmount + action.AmountEff).RoundDeviation();
                            potAmountWithoutRake = (potAmountWithoutRake + action.AmountEff).RoundDeviation();
                            currentActionData.BetAmount = (currentActionData.BetAmount + action.AmountEff).RoundDeviation();
                        }
                    }
                    else
                    {
                        potAmount = potAmount + action.AmountEff - currentActionData.BetAmount;
                        potAmountWithoutRake = (potAmountWithoutRake + action.AmountEff - currentActionData.BetAmount).RoundDeviation();
                        currentActionData.BetAmount = action.AmountEff;
                        // Records only the position of the first raise in the whole hand.
                        if (PositionOfFirstRaiser == null)
                            PositionOfFirstRaiser = action.Position;
                    }

                    // Computed only for players still in the hand. Almost all-in means less than
                    // 1.5 big blinds remain behind the current bet; all-in means less than 0.01
                    // remains.
                    if (currentActionsDatas.ContainsKey(action.Nickname))
                    {
                        action.IsAlmostAllin =
                            (action.EffStacksize - currentActionsDatas[action.Nickname].BetAmount) < 1.5 * BBAmount;
                        if (action.IsAlmostAllin)
                        {
                            playerData.AlmostAllinStreet = currentStreet;
                            action.IsAllin = (action.EffStacksize - currentActionsDatas[action.Nickname].BetAmount) < 0.01;
                        }
                    }
                    if (action.IsAllin)
                    {
                        streetData.ContainsAllinAction = true;
                        playerData.AllinStreet = currentStreet;
                        allinNicknames.Add(action.Nickname);
                    }

                    // The first action on the street by each nickname counts one more active
                    // player and adds the nickname in order of first action.
                    if (isNotFirstIn.Contains(action.Nickname) == false)
                    {
                        isNotFirstIn.Add(action.Nickname);
                        streetData.ActivePlayersCount++;
                    }

                    if (action.Street == Streets.Flop)
                        playerData.SawFlop = true;

                    // Any non-fold action updates the flag: it is true after a check or call, or
                    // when an all-in has occurred after aggression.
                    if (action.Type != ActionTypes.Fold)
                        streetData.ActionCapped = (streetData.ContainsAllinAction && alreadyAggrHappened) || action.Type == ActionTypes.Check || action.Type == ActionTypes.Call;

                    // Calls, bets and raises all count as aggression here, so a later all-in is
                    // typed as a call or raise instead of a bet.
                    if (action.Type != ActionTypes.Fold && action.Type != ActionTypes.Check)
                        alreadyAggrHappened = true;

                    #region preflop positional somestat

                    // Classifies preflop raises by their order in the hand: the first is the open
                    // raise, the second the 3-bet, and any later raise sets _01betPreflop. Calls
                    // are classified by the stage they answer.
                    if (currentStreet == Streets.Preflop)
                    {
                        if (action.Type == ActionTypes.Raise)
                        {
                            if (openRaisePreflop == false)
                            {
                                playerData.OpenRaisedPreflop = true;
                                openRaisePreflop = true;
                            }
                            else if (_3betPreflop == false)
                            {
                                playerData.Did3betPreflop = true;
                                _3betPreflop = true;
                            }
                            else if (openRaisePreflop && _3betPreflop)
                            {
                                _01betPreflop = true;
                            }
                        }
                        else if (action.Type == ActionTypes.Call)
                        {
                            if (openRaisePreflop && _3betPreflop == false)
                            {
                                playerData.CalledOpenRaisePreflop = true;
                            }
                            else if (openRaisePreflop && _3betPreflop && _01betPreflop == false)
                            {
                                playerData.Called3betPreflop = true;
                            }
                        }
                    }

                    // The actor is in position only when in position to every other remaining
                    // seat, and out of position only when in position to none of them.
                    action.IsInPositionToPlayersLeft = seats.NotEqual(playerData.Position)
                                                           .All(x => playerData.Position.IsInPosition(x, ActivePlayersCount, HasStraddle));
                    action.IsOutOfPositionToPlayersLeft = seats.NotEqual(playerData.Position)
                                                              .All(x => playerData.Position.IsInPosition(x, ActivePlayersCount, HasStraddle) == false);

                    if (IsDynamic)
                    {
                        // Dynamic hands record the next unfolded player found by enumerating
                        // Players from this player's entry. The action is also flagged, so a later
                        // pass does not apply the amount conversions above again.
                        action.NextPlayerToAct =
                            Players.EnumerateAllFromItem(x => x == playerData).FirstOrDefault(x => x.IsFolded == false);
                        action.IsDynamicallyProcessed = true;
                    }
                    #endregion

                    #endregion
                }

                // The per-street list gives each player's first and last action on the street. The
                // first action's stored stamp decides the preflop situation the player faced. On
                // the flop it fixes the player's position flags.
                foreach (var nickname in isNotFirstIn)
                {
                    streetData.Actions.Last(x => x.Nickname == nickname).IsLastPlayersActionOnStreet = true;
                    var firstPlayersAction = streetData.Actions.First(x => x.Nickname == nickname);
                    firstPlayersAction.IsFirstPlayersActionOnStreet = true;
                    if (streetData.Street == Streets.Preflop)
                        FindPlayer(nickname).PreflopActionFacing = PreflopActionFacingHelper.ActionStampToPreflopActionFacing(firstPlayersAction.PreviousActionStamp);
                    if (streetData.Street == Streets.Flop)
                    {
                        var flopPlayer = FindPlayer(nickname);
                        flopPlayer.IsInPositionFlop = firstPlayersAction.IsInPositionToPlayersLeft;
                        flopPlayer.IsOutOfPositionFlop = firstPlayersAction.IsOutOfPositionToPlayersLeft;
                    }
                }

                if (prevAction != null)
                    prevAction.IsLastNotFoldActionOnStreet = true;

                // Cash hands lose an approximate rake at the end of each street, computed from the
                // running pot and this street's additions. Street bets are then reset for the next
                // street.
                potAmount -= IsTourney ? 0 : RakeHelper.GetRakeApprox(potAmount, potAmountWithoutRake);
                potAmountWithoutRake = 0;
                currentActionsDatas.ForEach(x => x.Value.BetAmount = 0);

                if (streetData.Street == Streets.Preflop)
                {
                    // A preflop street where every action was a fold counts one more active
                    // player.
                    if (streetData.Actions.All(x => x.Type == ActionTypes.Fold))
                        streetData.ActivePlayersCount++;
                }
                #endregion
            }

            foreach (var player in currentActionsDatas.Values.Select(x => x.Player))
            {
                // A player still in the hand has an uncalled bet equal to the amount by which
                // their total bet exceeds the largest total of any other player, or zero. In the
                // listed formats the recorded winnings include that returned amount, so it is
                // taken off PotWonAtSd.
                player.UncalledBet = Math.Max(0, 
                    GetTotalBetInHand(player) - Players.Where(x => x.Nickname != player.Nickname).Max(x => GetTotalBetInHand(x))).RoundDeviation();
                player.ReturnedBet = player.UncalledBet;
                if (player.UncalledBet.IsAlmostZero())
                    continue;
                if (HhFormatRoom == Rooms.PartyPoker
                    || HhFormatRoom == Rooms.IPoker && ParseResult.PotWonIncludesReturnedBet.Value && ParseResult.DatePlayed <= new DateTime(2017, 12, 4, 12, 00, 0)
                    || HhFormatRoom == Rooms.Winamax
                    || HhFormatRoom == Rooms.Pacific && SomebodyDidVip == false && IsAutoAllinAfterBlinds == false && player.Position == Positions.BB)
                    player.PotWonAtSd -= player.UncalledBet;
            }

            // Dynamic stack figures for players still in the hand. With only one player left, the
            // effective stack is that player's own street-start stack.
            foreach (var playerData in currentActionsDatas.Values)
            {
                playerData.Player.StacksizeInBBDynamic = (playerData.Player.StacksizeDynamic / BBAmount).RoundDeviation();
                playerData.Player.EffStacksizeInBBDynamic = currentActionsDatas.Values.Count > 1
                    ? (Math.Min(playerData.InitialStacksizeOnStreet,
                    currentActionsDatas.Values.Where(x => x.Player.Nickname != playerData.Player.Nickname && x.Player.IsSittingOut == false && x.Player.Position != Positions.Straddle).Select(x => x.InitialStacksizeOnStreet).DefaultIfEmpty(playerData.InitialStacksizeOnStreet).Max()) / BBAmount).RoundDeviation()
                    : (playerData.InitialStacksizeOnStreet / BBAmount).RoundDeviation();
                if (HasHero == false)
                    continue;
                if (playerData.Player.IsHero) continue;
                // Against the hero, the effective stack is left null once the hero has folded.
                playerData.Player.EffStacksizeVsHeroInBBDynamic =
                    !HeroPlayer.IsFolded
                        ? (Math.Min(playerData.InitialStacksizeOnStreet,
                              currentActionsDatas[HeroPlayer.Nickname].InitialStacksizeOnStreet) / BBAmount)
                        .RoundDeviation()
                        : null;
            }

            PlayersLeftCount = currentActionsDatas.Count;
            // In a walk, where nobody acted voluntarily and the blinds did not leave players
            // all-in, the big blind's uncalled part is big blind minus small blind, or zero if
            // someone posted a big blind out of queue. With a straddle, the straddler's uncalled
            // part is the straddle minus the big blind.
            if (SomebodyDidVip == false && IsAutoAllinAfterBlinds == false)
            {
                if (HasStraddle == false)
                {
                    PlayerOnBB.UncalledBet = SomebodyPostedBbOutOfQueue ? 0 : BBAmount - SBAmount;
                    PlayerOnBB.PreflopActionFacing = PreflopActionFacing.AllFoldedToBB;
                    PlayerOnBB.LastActionStreet = Streets.Preflop;
                    // In that room, the big blind in a walk is credited with their own blind plus
                    // every out-of-queue blind posted by others.
                    if (Room == Rooms.Pacific)
                        PlayerOnBB.PotWonAtSd = PlayerOnBB.PostedBigBlindAmount +
                                                Players.Count(x => x != PlayerOnBB && x.PostedBigBlindOutOfQueue) *
                                                BBAmount +
                                                Players.Count(x => x != PlayerOnBB && x.PostedSmallBlindOutOfQueue) *
                                                SBAmount;
                }
                else
                {
                    PlayerOnStraddle.UncalledBet = Straddle - BBAmount;
                    PlayerOnStraddle.PreflopActionFacing = PreflopActionFacing.AllFoldedToStraddle;
                    PlayerOnStraddle.LastActionStreet = Streets.Preflop;
                }
            }

            foreach (var player in Players)
            {
                // End stack is start minus the net investment plus winnings. For example, start
                // 100, invested 30 with 10 uncalled, won 50 gives 100 − 20 + 50 = 130. In that
                // room, after an auto all-in the uncalled part is not added back.
                if (Room == Rooms.Pacific && IsAutoAllinAfterBlinds)
                    player.StacksizeOnHandsEnd = (player.InitialStacksize - player.InvestmentInHand + player.PotWonAtSd).Rounded(2);
                else
                    player.StacksizeOnHandsEnd = (player.InitialStacksize - (player.InvestmentInHand - player.UncalledBet) + player.PotWonAtSd).Rounded(2);

                if (IsTourney)
                {
                    player.EstimatedInitialStackInNextHand = player.StacksizeOnHandsEnd;
                }
                else
                {
                    // Cash stacks for the next hand are estimated against a target stack: the cap,
                    // or the nearest stack strategy size. A busted player restarts at the target,
                    // and a player who started below it keeps the end stack. A player ending at or
                    // above it keeps the end stack. A player who started at or above it but ended
                    // below is topped up. For example, with a target of 100, a start of 100 and an
                    // end of 60, the estimate is 100.
                    var nearestStackStrategyStacksize = IsCap ? CapAmount : GetNearestStackStrategyStacksize(player.InitialStacksize);
                    if (player.StacksizeOnHandsEnd.IsAlmostZero())
                        player.EstimatedInitialStackInNextHand = nearestStackStrategyStacksize;
                    else if (player.InitialStacksize < nearestStackStrategyStacksize)
                        player.EstimatedInitialStackInNextHand = player.StacksizeOnHandsEnd;
                    else if (player.StacksizeOnHandsEnd >= nearestStackStrategyStacksize)
                        player.EstimatedInitialStackInNextHand = player.StacksizeOnHandsEnd;
                    else if (player.StacksizeOnHandsEnd < nearestStackStrategyStacksize
                             && player.InitialStacksize >= nearestStackStrategyStacksize)
                    {
                        player.EstimatedInitialStackInNextHand = nearestStackStrategyStacksize;
                    }
                }

                player.EstimatedInitialStackInNextHandInBB =
                    (player.EstimatedInitialStackInNextHand / BBAmount).RoundDeviation();
                player.EstimatedInitialStackInNextHandInM = (player.EstimatedInitialStackInNextHand / M).RoundDeviation();

                // A winner is a player whose stack grew over the hand.
                player.IsWinner = player.InitialStacksize < player.StacksizeOnHandsEnd;

                player.IsReg = DicNickname_IsReg[player.Nickname];
                if (player.IsReg == false)
                {
                    if (player.Position == Positions.BB)
                        IsFishOnBb = true;
                    else if (player.Position == Positions.SB)
                    {
                        IsFishOnSb = true;
                    }
                }

                if (HasHero && player.IsHero == false)
                {
                    player.IsInPositionToHero = PositionExtensions.IsInPosition(player.Position, HeroPosition, ActivePlayersCount, HasStraddle);
                    player.IsInPosistionToHeroPreflop = PositionExtensions.IsInPositionPreflop(player.Position, HeroPosition, HasStraddle);
                    // Effective stacks against the hero and between players subtract the ante from
                    // the smaller stack.
                    player.EffInitialStackVsHero = (Math.Min(HeroPlayer.InitialStacksize, player.InitialStacksize) - Ante).RoundDeviation();
                    player.EffInitialStackVsHeroInBB = (player.EffInitialStackVsHero / BBAmount).RoundDeviation();
                    player.EffInitialStackVsHeroInM = (player.EffInitialStackVsHero / M).RoundDeviation();
                }
            }

            // Tournaments expect only players with chips left, or who rebought, in the next hand.
            EstimatedActivePlayersCountInNextHand = IsTourney ? Players.Count(x => x.StacksizeOnHandsEnd > 0 || x.TournamentInfo.DidRebuy) : Players.Count;
            var summaryWon = 0d;
            var needToAddToPotAmount = 0d;
            var notAllinPlayersCount = 0;

            Streets maxStreet = Streets.Preflop;
            foreach (var playerInHand in Players)
            {
                // Next positions are shifted here only when the player count stays the same.
                // Otherwise the tournament branch below assigns them.
                if (EstimatedActivePlayersCountInNextHand == Players.Count)
                    playerInHand.EstimatedPositionInNextHand =
                        playerInHand.Position.GetNextPosition(EstimatedActivePlayersCountInNextHand, HasStraddle);
                playerInHand.EffInitialStacksize = (Math.Min(playerInHand.InitialStacksize,
                    Players
                        .Where(x => x.Nickname != playerInHand.Nickname && x.IsSittingOut == false)
                        .Max(x => x.InitialStacksize)) - Ante).RoundDeviation();
                playerInHand.EffInitialStacksizeInBB = (playerInHand.EffInitialStacksize / BBAmount).RoundDeviation();
                playerInHand.EffInitialStacksizeInM = (playerInHand.EffInitialStacksize / M).RoundDeviation();
                if (playerInHand.Position != Positions.BB)
                {
                    var stackSizeAmongNextPlayers = Math.Min(playerInHand.InitialStacksize,
                        Players
                            .Where(x => x.IsSittingOut == false && x.Nickname != playerInHand.Nickname)
                            .Max(x => x.InitialStacksize)) - Ante;
                    playerInHand.EffStackAmongNextPlayers = stackSizeAmongNextPlayers.RoundDeviation();
                    playerInHand.EffStackAmongNextPlayersInBB =
                         (playerInHand.EffStackAmongNextPlayers / BBAmount).RoundDeviation();
                    playerInHand.EffStackAmongNextPlayersInM =
                         (playerInHand.EffStackAmongNextPlayers / M).RoundDeviation();
                }
                playerInHand.EstimatedEffInitialStackInNextHand =
                    Math.Min(playerInHand.EstimatedInitialStackInNextHand,
                        Players.Where(x => x.Nickname != playerInHand.Nickname).Max(x => x.EstimatedInitialStackInNextHand)) - Ante;
                playerInHand.EstimatedEffInitialStackInNextHandInBB = (playerInHand.EstimatedEffInitialStackInNextHand / BBAmount).RoundDeviation();
                playerInHand.EstimatedEffInitialStackInNextHandInM = (playerInHand.EstimatedEffInitialStackInNextHand / M).RoundDeviation();

                // These sums feed the rake fallback: total net investment minus total winnings.
                summaryWon += playerInHand.PotWonAtSd;
                needToAddToPotAmount += playerInHand.InvestmentInHand - playerInHand.UncalledBet;

                // Counts players who are neither folded nor all-in, and stops once more than one
                // is found. maxStreet tracks the latest all-in street among the all-in players
                // seen until then.
                if (playerInHand.IsFolded || notAllinPlayersCount > 1)
                    continue;
                if (!playerInHand.AllinStreet.HasValue)
                {
                    notAllinPlayersCount++;
                    continue;
                }
                if (playerInHand.AllinStreet.Value > maxStreet)
                    maxStreet = playerInHand.AllinStreet.Value;
            }
            // Rake comes from the parse result when present. Otherwise it is money put in minus
            // money won.
            var rake = ParseResult?.Rake ?? needToAddToPotAmount - summaryWon;
            if (EstimatedActivePlayersCountInNextHand != Players.Count && IsTourney && IsDynamic == false)
            {
                var nextPlayersInNextHand = Players.Where(x => x.StacksizeOnHandsEnd > 0 || x.TournamentInfo.DidRebuy).ToList();
                if (EstimatedActivePlayersCountInNextHand >= 2)
                {
                    // The next dealer is the small blind heads-up and the button otherwise. The
                    // next big blind is two seats after the dealer, or one heads-up, wrapping.
                    // Positions then use the same bit encoding as before, over the surviving
                    // players only.
                    var dealer = GetNextButton();
                    dealer.EstimatedPositionInNextHand = EstimatedActivePlayersCountInNextHand == 2
                        ? Positions.SB
                        : Positions.BTN;
                    var index = nextPlayersInNextHand.IndexOf(dealer) + (EstimatedActivePlayersCountInNextHand == 2 ? 1 : 2);
                    if (index >= nextPlayersInNextHand.Count)
                        index -= nextPlayersInNextHand.Count;
                    for (var i = 0; i < nextPlayersInNextHand.Count; i++)
                    {
                        nextPlayersInNextHand[i].EstimatedPositionInNextHand = index - i >= 0
                            ? (Positions)(1 << (index - i))
                            : (Positions)(1 << (nextPlayersInNextHand.Count + index - i));
                    }
                }
                if (TournamentInfo.IsShootout == false)
                {
                    // Busted players without a place get the places right after the survivors, and
                    // the larger starting stack gets the better place. For example, with 3
                    // survivors and two busted players, the bigger stack is 4th and the other 5th.
                    // A missing prize is set to the place percentage × TableSize × buy-in without
                    // bounty.
                    var playersWithZeroStacksAndWithoutPlace = Players.Where(x =>
                        x.StacksizeOnHandsEnd.IsAlmostZero()
                        && x.TournamentInfo.Place == 0).ToList();
                    if (playersWithZeroStacksAndWithoutPlace.Count > 0)
                    {
                        if (playersWithZeroStacksAndWithoutPlace.Count > 1)
                        {
                            playersWithZeroStacksAndWithoutPlace.SortBy(x => -x.InitialStacksize);
                        }

                        for (int i = 0; i < playersWithZeroStacksAndWithoutPlace.Count; i++)
                        {
                            var place = nextPlayersInNextHand.Count + i + 1;
                            var player = playersWithZeroStacksAndWithoutPlace[i];
                            player.TournamentInfo.Place = place;
                            if (player.TournamentInfo.Prize.IsAlmostZero())
                                player.TournamentInfo.Prize =
                                    (TournamentStructureProvider.GetPrizePercentage(Room, TournamentInfo,
                                        place) * TableSize * TournamentInfo.BuyInWithoutBounty).Rounded(2);
                            player.TournamentInfo.LeftTournament = true;
                            if (place == 2 && TournamentInfo.HasBounty)
                                player.TournamentInfo.Bounty += TournamentInfo.Bounty.Value;
                        }
                    }

                    // A sole survivor takes first place, gets the bounty if the tournament has
                    // one, and gets a prize if none is recorded.
                    if (nextPlayersInNextHand.Count == 1)
                    {
                        var playerInHand = nextPlayersInNextHand[0];
                        playerInHand.TournamentInfo.Place = 1;
                        if (TournamentInfo.HasBounty)
                            playerInHand.TournamentInfo.Bounty += TournamentInfo.Bounty.Value;
                        if (playerInHand.TournamentInfo.Prize.IsAlmostZero())
                            playerInHand.TournamentInfo.Prize =
                                ((TournamentStructureProvider.GetPrizePercentage(Room, TournamentInfo,
                                    1) * TableSize * TournamentInfo.BuyInWithoutBounty)).RoundDeviation();
                        playerInHand.TournamentInfo.LeftTournament = true;
                    }
                }
            }

            var actionInHands = StreetDatas.SelectMany(x => x.Actions).ToList();
            foreach (var action in actionInHands)
            {
                // Each action in the hand is linked to an action chosen by NextAggressorAction
                // from the full list.
                action.NextVpipedVillainsAction = NextAggressorAction(action, actionInHands);
            }

            // A showdown happens when more than one player remains.
            HasShowDown = PlayersLeftCount > 1;

            int numSitoutInNextHand = 0;
            var totalInvestment = 0d;
            foreach (var player in Players)
            {
                player.IsInPositionToHeroInNextHand = PositionExtensions.IsInPosition(player.EstimatedPositionInNextHand, HerosPositionInNextHand, EstimatedActivePlayersCountInNextHand, HasStraddle);
                player.IsInPosistionToHeroPreflopNextHand = player.EstimatedPositionInNextHand < HerosPositionInNextHand;
                player.WentToSd = HasShowDown && player.FoldedBeforeShowdown == false;
                FinalPotSizeInBB += player.PotWonAtSd / BBAmount;
                FinalPotSize += player.PotWonAtSd;

                // A player ending with under 0.001 chips counts as sitting out in the next hand.
                if (player.StacksizeOnHandsEnd < 0.001) numSitoutInNextHand++;
                // Rake is shared in proportion to each player's winnings. If nobody won anything,
                // nobody pays rake.
                player.RakePaid = summaryWon.IsAlmostZero() ? 0 : (player.PotWonAtSd / summaryWon * rake).RoundDeviation();
                Rake += player.RakePaid;
                // For that one format without a converter, AmountWonInHand is left as parsed. In
                // that room after an auto all-in, winnings are counted without returning the
                // uncalled bet, and a walk gives the big blind exactly the small blind.
                if (HhFormatRoom != Rooms.WinningPokerNetwork || Converter != null)
                {
                    if (Room == Rooms.Pacific && IsAutoAllinAfterBlinds)
                        player.AmountWonInHand = (player.PotWonAtSd - player.InvestmentInHand).RoundDeviation();
                    else if (Room == Rooms.Pacific && SomebodyDidVip == false && player.Position == Positions.BB)
                        player.AmountWonInHand = SBAmount;
                    else
                        player.AmountWonInHand = (player.PotWonAtSd - (player.InvestmentInHand - player.ReturnedBet)).RoundDeviation();
                }
                totalInvestment += player.EffInvestmentInHand;

                // With exactly one non-folded player not all-in, every player without an all-in
                // street is given the latest all-in street, folded players included.
                if (notAllinPlayersCount == 1)
                {
                    if (player.AllinStreet == null)
                        player.AllinStreet = maxStreet;
                }

                if (IsDynamic)
                    continue;
                // Action rows are built from the per-street stamps only for complete hands.
                player.PreflopActionRow = player.GetActionStamp(Streets.Preflop).ToPreflopActionRow();
                player.FlopActionRow = player.GetActionStamp(Streets.Flop).ToPostflopActionRow();
                player.TurnActionRow = player.GetActionStamp(Streets.Turn).ToPostflopActionRow();
                player.RiverActionRow = player.GetActionStamp(Streets.River).ToPostflopActionRow();
            }

            FinalPotSizeInBB = FinalPotSizeInBB.RoundDeviation();
            FinalPotSize = FinalPotSize.RoundDeviation();
            EstimatedPlayersCountInNextHand = IsTourney ? Players.Count - numSitoutInNextHand : Players.Count;
            // For each other player who invested, the net amount won from the hero: the hero's
            // rake-adjusted investment times that player's share of the final pot, minus the
            // player's rake-adjusted investment times the hero's share.
            if (IsDynamic == false && HeroPlayerByConfig != null && HeroPlayerByConfig.InvestmentInHand > 0)
            {
                foreach (var player in Players)
                {
                    if (player.IsHero)
                        continue;
                    if (player.InvestmentInHand > 0)
                        player.AmountWonFromHero = (
                            (HeroPlayerByConfig.EffInvestmentInHand - Rake * HeroPlayerByConfig.EffInvestmentInHand / totalInvestment) * player.PotWonAtSd / FinalPotSize -
                            (player.EffInvestmentInHand - Rake * player.EffInvestmentInHand / totalInvestment) * HeroPlayerByConfig.PotWonAtSd / FinalPotSize
                            ).Rounded(2);
                }
            }

            if (IsDynamic == false)
            {
                // An all-in comparison needs a showdown and at least one all-in before the river.
                // Streets left without actions then show the final pot.
                HasAllinComparison = HasShowDown && Players.Any(x =>
                    x.AllinStreet.HasValue && x.AllinStreet.Value != Streets.River);

                if (HasAllinComparison)
                {
                    foreach (var streetData in StreetDatas.Where(x => x.Actions.Count == 0 && x.Street != Streets.Preflop))
                    {
                        streetData.InitialPot = FinalPotSize;
                        streetData.InitialPotInBB = FinalPotSizeInBB;
                    }

                    var summonables = Players.Where(x => x.WentToSd).ToList();
                    // Side pots and EV are computed only when every showdown player's cards are
                    // known.
                    if (summonables.All(x => x.IsCardsKnown))
                    {
                        var sidePots = new List<SidePotData>();
                        foreach (var summonable in summonables)
                        {
                            // Each showdown player can win at most the sum, over all players, of
                            // the smaller of that player's net investment and their own, minus a
                            // proportional share of rake rounded to cents. For example, net
                            // investments of 10, 30 and 30 give 30, 70 and 70.
                            var maxPotToWin = Players.Sum(x => Math.Min(x.InvestmentInHand - x.UncalledBet,
                                summonable.InvestmentInHand - summonable.UncalledBet)).RoundDeviation();
                            var rakeFromCurrentSidePotAmount = (Rake * maxPotToWin / FinalPotSize).RoundDeviation();
                            if (rakeFromCurrentSidePotAmount < 0.01)
                                rakeFromCurrentSidePotAmount = 0;
                            else
                                rakeFromCurrentSidePotAmount = Math.Round(rakeFromCurrentSidePotAmount, 2);
                            maxPotToWin -= rakeFromCurrentSidePotAmount;
                            summonable.MaxPotToWin = maxPotToWin;
                        }
                        // Processed from smallest to largest. Each amount above the pots so far
                        // opens a new pot, and the player joins every pot. A player adding 0.01 or
                        // less joins the existing pots while the running total stays within their
                        // maximum. Continuing the example: pot 30 {A, B, C} and pot 40 {B, C}.
                        summonables.SortBy(x => x.MaxPotToWin);
                        foreach (var summonable in summonables)
                        {
                            var sidePotAmount = (summonable.MaxPotToWin - sidePots.Sum(x => x.PotSize)).RoundDeviation();
                            if (sidePotAmount > 0.01)
                            {
                                sidePots.Add(new SidePotData { PotSize = sidePotAmount, Pretenders = new List<string>() });
                                sidePots.ForEach(x => x.Pretenders.Add(summonable.Nickname));
                            }
                            else
                            {
                                var sum = 0d;
                                foreach (var sidePot in sidePots)
                                {
                                    sum += sidePot.PotSize;
                                    if (summonable.MaxPotToWin > sum || Math.Abs(sum - summonable.MaxPotToWin) < 0.01)
                                        sidePot.Pretenders.Add(summonable.Nickname);
                                    else
                                        break;
                                }
                            }
                        }

                        foreach (var sidePotData in sidePots)
                        {
                            // Each pot's board is cut at the earliest all-in street among its
                            // contenders, two characters per unit of that street's numeric value.
                            // When no contender has an all-in street, the pot's board is null.
                            var lastStreet = sidePotData.Pretenders.Select(x => FindPlayer(x).AllinStreet).Where(x => x != null).MinOrDefault(x => (int)x.Value);
                            sidePotData.Board = lastStreet == 0 ? null : this.Board.Substring(0, lastStreet * 2);
                        }
                        var allinEvResult = AllinEvHelper.CalculateAllinEv(
                            summonables.Select(x =>
                                    new AllinEvPlayerData { Nickname = x.Nickname, Cards = x.PocketCards })
                                .ToList(),
                            sidePots);
                        // EV and its difference from actual winnings are stored only for players
                        // all-in before the river. The win chance is then set for every showdown
                        // player.
                        foreach (var player in summonables.Where(x =>
                            x.AllinStreet.HasValue && x.AllinStreet.Value != Streets.River))
                        {
                            var cd = allinEvResult.First(y => y.Nickname == player.Nickname);
                            player.AllInEvInHand = cd.AllinEv;
                            player.AllInEvDiff = cd.AllinEv - player.PotWonAtSd;
                            player.WinAllInChance = cd.WinChance;
                        }

                        summonables.ForEach(x =>
                        {
                            x.WinAllInChance = allinEvResult.First(y => y.Nickname == x.Nickname).WinChance;
                        });
                    }
                }
            }
        }
        catch (LoadingBaseStatsException)
        {
            // This exception type passes through unchanged. Any other failure is wrapped with the
            // hand, logged once, and rethrown.
            throw;
        }
        catch (Exception ex)
        {
            var handProcessingException = new HandProcessingException(this, ex);
            Logger.Main.LogExceptionUnique("in Process", handProcessingException);
            throw handProcessingException;
        }

        #endregion
        return this;
    }
}
