/*
 * Builds and edits poker stat Filter objects through a fluent chain in which every property and
 * method changes one Filter and returns the same builder. The builder keeps a cursor made of the
 * current street, the action row that receives new actions, and the most recently added action.
 * Modifiers such as With, From, Id, Stack and BetSize act on that last action, so they must follow
 * an action property such as PlayerRaises or VillainCalls. Street opens a new row, Or opens an
 * alternative row on the same street, and EachRow spreads the next action across every existing
 * row of the street. When auto-naming is on, many steps rewrite the filter name through
 * PackageNameHelper. Compile hands back the filter without storing it, while Build sorts the name
 * parameters and stores the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Builders;
using ZenreVex.Packages;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    public partial class StatBuilder
    {
        /// <summary>
        /// The filter every chained call writes into; Build and Compile return this same instance.
        /// </summary>
        private Filter _filter;
        /// <summary>
        /// Street that Street, Or, AddAction, PlayersCount and Pot work on; a clone resumes on the
        /// street of its last actions, or Preflop.
        /// </summary>
        private Streets _street;
        /// <summary>
        /// Row that receives new actions unless EachRow mode is on; AddAction creates one on the
        /// current street when it is null.
        /// </summary>
        private ActionRow _actionRow;
        /// <summary>
        /// Last action added by AddAction or taken from a clone; the target of With, Remove, From
        /// and Id, which throw when it is null (Remove excepted).
        /// </summary>
        private ActionInFilter _action;
        /// <summary>
        /// When false, AutoName ignores the names it is given, so name-building steps leave the
        /// filter name as it is.
        /// </summary>
        private bool _isAutoNaming;

        /// <summary>
        /// Starts a new builder with the given name; with the default null name, Build throws until
        /// a name is set through Name, To or ChangeName.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StatBuilder Create(string name = null)
        {
            return new StatBuilder().Name(name);
        }
        
        /// <summary>
        /// Clones under the source's own name with auto-naming on, so later steps keep rewriting
        /// the copied name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StatBuilder Clone(Filter filter)
        {
            return Clone(filter, filter.Name, true);
        }
        
        /// <summary>
        /// Clones the filter through the Filter factory, then points the cursor at the clone's last
        /// action row, last action and last action street, so chained modifiers continue where the
        /// source filter ends. A null name falls back to the source name; auto-naming is off unless
        /// asked for.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StatBuilder Clone(Filter filter, string name, bool autoNaming = false)
        {
            var clone = Workflow.Get<Factory<Filter>>().CloneObject(name ?? filter.Name, filter);
            return new StatBuilder
            {
                _filter = clone,
	            _street = clone.GetLastActionsStreet()??Streets.Preflop,
                _actionRow = clone.GetAllActionRows.LastOrDefault(),
                _action = clone.GetAllActions().LastOrDefault(),
                _isAutoNaming = autoNaming,

            };
        }

        /// <summary>
        /// Turns on fan-out mode: the next AddAction appends one and the same ActionInFilter object
        /// to every row of the current street, so later With or From calls change it in all of
        /// those rows. Street turns the mode off again.
        /// </summary>
        public StatBuilder EachRow
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                _forEachRowInActionRows = true;
                return this;
            }
        }

        /// <summary>
        /// The three straddle hand options set a flag value of 1 through WithHandOption and do not
        /// touch the name.
        /// </summary>
        public StatBuilder Straddle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return WithHandOption(HandOptionParameters.HasStraddle);
            }
        }

        public StatBuilder NoStraddle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return WithHandOption(HandOptionParameters.HasNoStraddle);
            }
        }

        public StatBuilder HeroOnStraddle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return WithHandOption(HandOptionParameters.HeroOnStraddle);
            }
        }

        /// <summary>
        /// Unlike the straddle hand options, these two go through With, so they tag the last added
        /// action and throw when there is none.
        /// </summary>
        public StatBuilder PostedStraddle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.PostedStraddle);
            }
        }

        public StatBuilder NotPostedStraddle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.NotPostedStraddle);
            }
        }

        /// <summary>
        /// Bluff first appends " Bluff" to the name, whatever the auto-naming state, then the flop
        /// card is set to the union of air and the middle and low pair classes.
        /// </summary>
        public StatBuilder FlopRaiseBluff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Bluff.FlopHand(HandValues.Air | HandValues.MiddlePair | HandValues.LowPair | HandValues.PocketMiddlePair | HandValues.PocketLowPair);
            }
        }

        /// <summary>
        /// FlopHand, TurnHand and RiverHand each build a fresh card, so a later call replaces the
        /// card set by an earlier one rather than adding to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder FlopHand(HandValues value)
        {
            return HandStrength(hs => hs.FlopHand(value));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder RiverHand(HandValues value)
        {
            return HandStrength(hs => hs.RiverHand(value));
        }

        /// <summary>
        /// BluffFlop counts only air, while BluffTurn and BluffRiver also admit low pairs and low
        /// pocket pairs.
        /// </summary>
        public StatBuilder BluffFlop
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Bluff.FlopHand(HandValues.Air);
            }
        }

        public StatBuilder BluffTurn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Bluff.TurnHand(HandValues.Air | HandValues.LowPair | HandValues.PocketLowPair);
            }
        }

        public StatBuilder BluffRiver
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Bluff.RiverHand(HandValues.Air | HandValues.LowPair | HandValues.PocketLowPair);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder TurnHand(HandValues value)
        {
            return HandStrength(hs => hs.TurnHand(value));
        }

        /// <summary>
        /// Builds a card from a new HandStrengthCardBuilder and assigns it; this overload never
        /// renames the filter, unlike the overload taking a finished card.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder HandStrength(Func<HandStrengthCardBuilder, HandStrengthCardBuilder> action)
        {
            _filter.HandStregth.Card = action.Invoke(new HandStrengthCardBuilder()).Build();
            return this;
        }

        /// <summary>
        /// Assigns a finished card and passes the street-extended name to AutoName, which only
        /// applies it when auto-naming is on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder HandStrength(HandStrengthCard card)
        {
            _filter.HandStregth.Card = card;
            return AutoName(PackageNameHelper.AddStreet(_filter.Name));
        }

        public StatBuilder Flop
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Street(Streets.Flop);
            }
        }
        
        public StatBuilder Turn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Street(Streets.Turn);
            }
        }
        
        public StatBuilder River
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Street(Streets.River);
            }
        }

        /// <summary>
        /// Moves the cursor to the street and always appends a fresh empty row, so selecting the
        /// same street twice leaves two rows there. Renaming runs before the row is added, and
        /// fan-out mode is cleared so the next action goes only into the new row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder Street(Streets street)
        {
            _street = street;
            if (_isAutoNaming)
            {
                AutoName(PackageNameHelper.AddStreet(_filter.Name));
            }
            _actionRow = new ActionRow();
            _filter.GetOrCreateStreetOptions(street).ActionRows.Add(_actionRow);
            _forEachRowInActionRows = false;
            return this;
        }

        private bool _forEachRowInActionRows = false;

        /// <summary>
        /// Opens an alternative row on the current street through CreateActionRow; following
        /// actions go into it. Throws when auto-naming is on.
        /// </summary>
        public StatBuilder Or
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                _actionRow = _filter.GetOrCreateStreetOptions(_street).CreateActionRow();
                return ThrowIfAutoNaming("Calling Or");
            }
        }
        
        /// <summary>
        /// Each of the five Player action properties marks the new action as the player's and
        /// passes the action type to AutoNameAction, so with auto-naming on the name grows with
        /// every player action.
        /// </summary>
        public StatBuilder PlayerRaises
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                AddAction(ActionTypes.Raise).IsPlayersAction = true;
                return AutoNameAction(ActionTypes.Raise);
            }
        }

        
        public StatBuilder PlayerCalls
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                AddAction(ActionTypes.Call).IsPlayersAction = true;
                return AutoNameAction(ActionTypes.Call);
            }
        }
        
        
        public StatBuilder PlayerFolds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                AddAction(ActionTypes.Fold).IsPlayersAction = true;
                return AutoNameAction(ActionTypes.Fold);

            }
        }
        
        
        public StatBuilder PlayerBets
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                AddAction(ActionTypes.Bet).IsPlayersAction = true;
                return AutoNameAction(ActionTypes.Bet);
            }
        }
        
        
        public StatBuilder PlayerChecks
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                AddAction(ActionTypes.Check).IsPlayersAction = true;
                return AutoNameAction(ActionTypes.Check);
            }
        }
        
        
        /// <summary>
        /// The five Villain action properties only mark the action as the villain's and leave the
        /// name alone.
        /// </summary>
        public StatBuilder VillainRaises
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                AddAction(ActionTypes.Raise).IsVillainsAction = true;
                return this;
            }
        }
        
        
        public StatBuilder VillainCalls
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                AddAction(ActionTypes.Call).IsVillainsAction = true;
                return this;
            }
        }
        
        
        public StatBuilder VillainFolds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                AddAction(ActionTypes.Fold).IsVillainsAction = true;
                return this;
            }
        }
        
        
        public StatBuilder VillainBets
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                AddAction(ActionTypes.Bet).IsVillainsAction = true;
                return this;
            }
        }
        
        
        public StatBuilder VillainChecks
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                AddAction(ActionTypes.Check).IsVillainsAction = true;
                return this;
            }
        }
        
        
        /// <summary>
        /// Adds a villain call and narrows it to a fish whose amount is between 0.9 and 1 BB, which
        /// is the villain's first action on the street, from any position except BB. Because the
        /// call is a villain action, FromNotBB takes the "vs positions" naming branch in From.
        /// </summary>
        public StatBuilder VillainLimps
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return VillainCalls.IsFish.BetSize(0.9, 1).FirstPlayersAction.FromNotBB;
            }
        }
        
        /// <summary>
        /// HU is exactly two players; MultiPot is any count from 3 to 10.
        /// </summary>
        public StatBuilder HU
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayersCount(2);
            }
        }
        
        public StatBuilder MultiPot
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayersCount(3, 10);
            }
        }

        /// <summary>
        /// A single count becomes a range with equal ends, so PlayersCount(2) stores 2..2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder PlayersCount(int count)
        {
            return PlayersCount(count, count);
        }

        /// <summary>
        /// Writes the initial player-count range into the street details of the current street, not
        /// onto any action.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder PlayersCount(int min, int max)
        {
            _filter.GetStreetOptions(_street).GetOrCreateStreetDetails().InitialPlayersCountRange = new Range(min, max);
            return this;
        }
        
        /// <summary>
        /// Needs an action to work on. With a name present, a player action gets a SetPositions
        /// name and a villain action gets a SetVsPositions name; the helper runs in both cases, but
        /// AutoName only keeps the result when auto-naming is on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder From(Positions pos)
        {
            if (_action == null)
            {
                throw new InvalidOperationException("Can't set position to undefined action");

            }
            if (_filter.Name != null)
            {
                if (_action.IsPlayersAction)
                {
                    AutoName(PackageNameHelper.SetPositions(pos, _filter.Name));
                }
                else
                {
                    AutoName(PackageNameHelper.SetVsPositions(pos, _filter.Name));
                }
            }
            _action.Positions = pos;
            return this;
        }
        
        /// <summary>
        /// Positions are flags combined with |, so FromUtgBtn matches any of the eight seats UTG
        /// through BTN and excludes only the blinds and Straddle.
        /// </summary>
        public StatBuilder FromUtgBtn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.UTG | Positions.UTG1  |Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN);
            }
        }
        
        public StatBuilder FromMP2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.MP2);
            }
        }
        
        public StatBuilder FromMP1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.MP1);
            }
        }
        
        public StatBuilder FromBTN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.BTN);
            }
        }
        
        public StatBuilder FromBtnCo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.CO | Positions.BTN);
            }
        }
        
        public StatBuilder FromSB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.SB);
            }
        }
        
        public StatBuilder FromBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.BB);
            }
        }
        
        public StatBuilder FromCO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.CO);
            }
        }
        
        public StatBuilder FromBlinds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.SB | Positions.BB);
            }
        }
        
        public StatBuilder FromUtgCo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.UTG | Positions.UTG1  |Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO);
            }
        }
        
        public StatBuilder FromEP
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.UTG | Positions.UTG1 |Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2);
            }
        }
        
        /// <summary>
        /// Every seat flag except BB, with Straddle included.
        /// </summary>
        public StatBuilder FromNotBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return From(Positions.Straddle | Positions.UTG | Positions.UTG1 |Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB);
            }
        }
        
        /// <summary>
        /// These four properties tag the last action with a flag parameter of value 1 that
        /// describes where it sits among the street's actions.
        /// </summary>
        public StatBuilder FirstNonFoldAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsFirstNonFoldActionOnStreet);
            }
        }
        
        public StatBuilder LastNonFoldAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsLastNonFoldActionOnStreet);
            }
        }
        
        public StatBuilder FirstPlayersAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsFirstPlayersActionOnStreet);
            }
        }
        
        public StatBuilder LastPlayersAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsLastPlayersActionOnStreet);
            }
        }

        /// <summary>
        /// Sets both bounds of the acting player's stack in BB on the last action; Stack(25, 75)
        /// gives Left 25 and Right 75.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder Stack(double left, double right)
        {
            return With(ActionParameters.StacksizeInBBLeft, left).With(ActionParameters.StacksizeInBBRight, right);
        }

        /// <summary>
        /// Sets only the lower stack bound and leaves any upper bound already set in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder StackMin(double left)
        {
            return With(ActionParameters.StacksizeInBBLeft, left);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder EffStacksize(double left, double right)
        {
            return With(ActionParameters.EffStacksizeInBBLeft, left).With(ActionParameters.EffStacksizeInBBRight, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder EffStacksizeMin(double left)
        {
            return With(ActionParameters.EffStacksizeInBBLeft, left);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder EffStackAmongVpipMin(double value)
        {
            return With(ActionParameters.EffStacksizeAmongVpipedInBBLeft, value);
        }

        /// <summary>
        /// EffStackUpTo sets only the upper effective-stack bound, and EffStackGreater writes the
        /// same lower bound as EffStacksizeMin.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder EffStackUpTo(double value)
        {
            return With(ActionParameters.EffStacksizeInBBRight, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder EffStackGreater(double value)
        {
            return With(ActionParameters.EffStacksizeInBBLeft, value);
        }

        public StatBuilder IsHero
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsHeroByNickname);
            }
        }

        /// <summary>
        /// IsFish and IsReg exclude each other: setting one removes the other from the same action,
        /// so the last of the two to be called wins.
        /// </summary>
        public StatBuilder IsFish
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsFish).Remove(ActionParameters.IsReg);

            }
        }

        public StatBuilder IsReg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsReg).Remove(ActionParameters.IsFish);
            }
        }

        public StatBuilder FirstRaiseOnStreet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsFirstRaiseOnStreet);
            }
        }

        /// <summary>
        /// Amount bounds are in big blinds; BetSize(0.9, 1) keeps amounts from 0.9 to 1 BB.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder BetSize(double left, double right)
        {
            return With(ActionParameters.AmountInBBLeft, left).With(ActionParameters.AmountInBBRight, right);
        }

        /// <summary>
        /// Pot-relative sizing bounds; the Min variants set only the Left end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder BetToPot(double left, double right)
        {
            return With(ActionParameters.AmountToPotLeft, left).With(ActionParameters.AmountToPotRight, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder BetToPotMin(double left)
        {
            return With(ActionParameters.AmountToPotLeft, left);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder BetToEffStack(double left, double right)
        {
            return With(ActionParameters.BetSizeToEffStackLeft, left).With(ActionParameters.BetSizeToEffStackRight, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder BetToEffStackMin(double left)
        {
            return With(ActionParameters.BetSizeToEffStackLeft, left);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder BetToEffStackMax(double right)
        {
            return With(ActionParameters.BetSizeToEffStackRight, right);
        }

        /// <summary>
        /// Bounds the amount relative to the previous action's size, both ends in one call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder BetToPrevSize(double left, double right)
        {
            return With(ActionParameters.AmountToPrevActionLeft, left).With(ActionParameters.AmountToPrevActionRight, right);
        }

        public StatBuilder IsNotLimp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsNotLimp);
            }
        }

        public StatBuilder IsNotAllin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.ExcludeAllin);
            }
        }

        /// <summary>
        /// With runs first, then the "IP" or "OOP" parameter is added to the current name; with
        /// auto-naming off the name stays as it was.
        /// </summary>
        public StatBuilder IP
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsInPositionToEveryone).AutoName(PackageNameHelper.AddParameter(_filter.Name, "IP"));
            }
        }

        public StatBuilder OOP
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsOutOfPositionToEveryone).AutoName(PackageNameHelper.AddParameter(_filter.Name, "OOP"));
            }
        }

        /// <summary>
        /// The postflop variants only tag the action and never rename the filter.
        /// </summary>
        public StatBuilder IPPostflop
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsInPositionPostflopToAllVpiped);
            }
        }

        public StatBuilder OOPPostflop
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return With(ActionParameters.IsOutOfPositionPostflopToAllVpiped);
            }
        }

        /// <summary>
        /// Every action property goes through here. The new action becomes the target of later
        /// modifiers. In fan-out mode it is added to each row of the current street and to none if
        /// the street has no rows; otherwise it goes into the current row, which is created first
        /// when missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionInFilter AddAction(ActionTypes type)
        {
            _action = new ActionInFilter { Type = type };
            if (_forEachRowInActionRows)
            {
                _filter.GetOrCreateStreetOptions(_street).ActionRows.ForEach(x => x.Actions.Add(_action));
                return _action;
            }
            if (_actionRow == null)
            {
                _actionRow = _filter.GetOrCreateStreetOptions(_street).CreateActionRow();
            }
            _actionRow.Actions.Add(_action);
            return _action;
        }
        
        /// <summary>
        /// Sets the player to BB through the hand option, then moves the last villain action of
        /// each preflop row to SB.
        /// </summary>
        public StatBuilder BBvsSB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayerOnBB.VillainOnSB;
            }
        }
        
        public StatBuilder BlindsVsBTN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayerOnBlinds.VillainOnBTN;
            }
        }

        /// <summary>
        /// The VillainOn properties rewrite preflop villain actions only, whatever street the
        /// cursor is on.
        /// </summary>
        public StatBuilder VillainOnEP
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LastVillainPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2);
            }
        }
        
        public StatBuilder VillainOnSB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LastVillainPosition(Positions.SB);
            }
        }
        
        public StatBuilder VillainOnMP2

        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LastVillainPosition(Positions.MP2);
            }
        }
        
        public StatBuilder VillainOnMP1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LastVillainPosition(Positions.MP1);
            }
        }
        
        public StatBuilder VillainOnBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LastVillainPosition(Positions.BB);
            }
        }
        
        public StatBuilder VillainOnCO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LastVillainPosition(Positions.CO);
            }
        }
        
        public StatBuilder VillainOnBTN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LastVillainPosition(Positions.BTN);
            }
        }
        
        public StatBuilder VillainOnBtnCo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LastVillainPosition(Positions.CO | Positions.BTN);
            }
        }
        
        public StatBuilder VillainOnBlinds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return LastVillainPosition(Positions.SB | Positions.BB);
            }
        }

        /// <summary>
        /// The PlayerOn properties store the player's seat as a hand option instead of tagging a
        /// single action.
        /// </summary>
        public StatBuilder PlayerOnMP1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayerPosition(Positions.MP1);
            }
        }
        
        public StatBuilder PlayerOnMP2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayerPosition(Positions.MP2);
            }
        }
        
        public StatBuilder PlayerOnCO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayerPosition(Positions.CO);
            }
        }

        public StatBuilder PlayerOnEP
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayerPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2);
            }
        }
        
        public StatBuilder PlayerOnBTN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayerPosition(Positions.BTN);
            }
        }
        
        public StatBuilder PlayerOnSB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayerPosition(Positions.SB);
            }
        }
        
        public StatBuilder PlayerOnBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayerPosition(Positions.BB);
            }
        }
        
        public StatBuilder PlayerOnBlinds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayerPosition(Positions.SB | Positions.BB);
            }
        }
        
        /// <summary>
        /// Every seat flag except BB, with Straddle included.
        /// </summary>
        public StatBuilder PlayerNotOnBB
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return PlayerPosition(Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB);
            }
        }

        /// <summary>
        /// Stores the seat set as a hand option, with the flag combination cast to double, then
        /// widens the positions of all existing player actions to every seat. The seat condition
        /// therefore lives only in the hand option. The renamed name pairs these seats with the
        /// villain seats already in the filter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder PlayerPosition(Positions pos)
        {
            _filter.HandOptions.AddOrSet(HandOptionParameters.PlayersPosition, (double) pos);
            _filter.GetAllPlayerActions().ForEach(x => x.Positions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB);
            if (_isAutoNaming)
            {
                AutoName(PackageNameHelper.SetPositionsVsPositions(pos, _filter.VillainsPositions(), _filter.Name));
            }
            return this;
        }

        /// <summary>
        /// Adds or overwrites one hand option; the default 1 serves as an on flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder WithHandOption(HandOptionParameters par, double value = 1)
        {
            _filter.HandOptions.AddOrSet( par, value);
            return this;
        }

        /// <summary>
        /// In each preflop row, sets the seats of the first villain action only; rows without a
        /// villain action are left unchanged. This method looks up the preflop options through
        /// GetStreetOptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder FirstVillainPosition(Positions pos)
        {
            _filter.GetStreetOptions(Streets.Preflop).ActionRows.ForEach(row =>
            {
                var action = row.Actions.FirstOrDefault(x => x.IsVillainsAction);
                if (action != null)
                {
                    action.Positions = pos;
                }
            });
            if (_isAutoNaming)
            {
                AutoName(PackageNameHelper.SetPositionsVsPositions(_filter.PlayersPositions(), pos, _filter.Name));
            }
            return this;
        }

        /// <summary>
        /// Same as FirstVillainPosition but targets the last villain action of each row and goes
        /// through GetOrCreateStreetOptions. With two villain actions in a row, only the second one
        /// gets the seats.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder LastVillainPosition(Positions pos)
        {
            _filter.GetOrCreateStreetOptions(Streets.Preflop).ActionRows.ForEach(row =>
            {
                var action = row.Actions.LastOrDefault(x => x.IsVillainsAction);
                if (action != null)
                {
                    action.Positions = pos;
                }
            });
            if (_isAutoNaming)
            {
                AutoName(PackageNameHelper.SetPositionsVsPositions(_filter.PlayersPositions(), pos, _filter.Name));
            }
            return this;
        }
        
        /// <summary>
        /// Used by Or to stop alternative rows from being built while auto-naming is on; the reason
        /// is only added to the message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder ThrowIfAutoNaming(string reason = null)
        {
            if (_isAutoNaming)
            {
                throw new InvalidOperationException("Autonaming can't be enabled. reason=" + reason);
            }
            return this;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder AutoNameAction(ActionTypes type)
        {
            return AutoName(PackageNameHelper.AddAction(_filter.Name, type));
        }
        
        /// <summary>
        /// The single gate for automatic renames: callers build a candidate name, and it is kept
        /// only when auto-naming is on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder AutoName(string name)
        {
            if (_isAutoNaming)
            {
                _filter.Name = name;
            }
            return this;
        }
        
        /// <summary>
        /// Appends " Bluff" through Name, so unlike AutoName the suffix is applied even with
        /// auto-naming off.
        /// </summary>
        public StatBuilder Bluff
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Suffix("Bluff");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder Suffix(string suffix)
        {
            return Name(PackageNameHelper.AddSuffix(_filter.Name, " " + suffix));
        }

        /// <summary>
        /// Toggles the flag only; names built earlier stay as they are.
        /// </summary>
        public StatBuilder DisableAutoNameing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                _isAutoNaming = false;
                return this;
            }
        }

        public StatBuilder EnableAutoNameing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                _isAutoNaming = true;
                return this;
            }
        }

        /// <summary>
        /// Adds the parameter through Name, so it applies whatever the auto-naming state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder Parameter(string par)
        {
            return Name(PackageNameHelper.AddParameter(_filter.Name, par));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder Name(string name)
        {
            _filter.Name = name;
            return this;
        }

        /// <summary>
        /// Sets the name and the auto-naming flag together; with the default false, later steps
        /// stop renaming.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder To(string name, bool enableAutoNaming = false)
        {
            _isAutoNaming = enableAutoNaming;
            _filter.Name = name;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder ChangeName(Func<string, string> func)
        {
            _filter.Name = func.Invoke(_filter.Name);
            return this;
        }

        /// <summary>
        /// Turns auto-naming off before running the callback, so after a direct edit of the Filter
        /// no later step rewrites the name, and Compile will not sort it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder Change(Action<Filter> action)
        {
            _isAutoNaming = false;
            action.Invoke(_filter);
            return this;
        }
        
        /// <summary>
        /// Sets the player id on the last action; actions that share an id, as in the 3-bet
        /// templates below, carry the same PlayerId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder Id(int id)
        {
            if (_action == null)
            {
                throw new InvalidOperationException("Can't set playerId to undefined action");

            }
            _action.PlayerId = id;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder WithHandOptions(HandOptionParameters par, double value)
        {
            _filter.HandOptions.AddOrSet(par, value);
            return this;
        }
        
        /// <summary>
        /// Sets a parameter on the last action and throws when no action exists yet; flag
        /// parameters rely on the default value 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder With(ActionParameters par, double value = 1)
        {
            if (_action == null)
            {
                throw new InvalidOperationException("Can't set parameter to undefined action");

            }
            _action.SetPar(par, value);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder Remove(ActionParameters par)
        {
            _action.RemovePar(par);
            return this;
        }

        /// <summary>
        /// Open-ended pot range: PotMin(10) stores 10..positive infinity for the current street.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder PotMin(double left)
        {
            return Pot(left, double.PositiveInfinity);
        }

        /// <summary>
        /// Writes the initial pot range into the current street's details, creating the street
        /// options when needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder Pot(double left, double right)
        {
            _filter.GetOrCreateStreetOptions(_street).GetOrCreateStreetDetails().InitialPotRange = new Range(left, right);
            return this;
        }

        /// <summary>
        /// Applies the bounds to whatever actions the selector returns from the filter, then adds
        /// them to the name as a parameter; with no selected actions, only the name changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder BetSizing(double left, double right, Func<Filter, IEnumerable<ActionInFilter>> getActions)
        {
            foreach (var action in getActions.Invoke(_filter))
            {
                action.SetBetSizing(left, right);
            }
            return BetSizingParameter(left, right);
        }

        /// <summary>
        /// Formats bounds into a name parameter: left 2, right 3 adds "2-3bb".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder BetSizingParameter(double left, double right)
        {
            return Parameter($"{left}-{right}bb");
        }

        /// <summary>
        /// Gets the preflop rows of the filter named "Did 3Bet &amp; Faced Call", taking them from
        /// the repository when it is there or building them otherwise, and then puts them in place
        /// of this filter's preflop rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder Raised1stTo3Bet()
        {
            List<ActionRow> did3BetActionRows;
            var name = "Did 3Bet & Faced Call";
            {
                // A stored filter takes precedence over the template built below.
                var existing = Workflow.Get<Repository<Filter>>().GetByName(name);
                if (existing != null)
                {
                    did3BetActionRows = existing.GetStreetOptions(Streets.Preflop).ActionRows;
                }
                else
                {
                    // Two alternative rows: a villain opens with the first raise, the player
                    // raises, and that villain (Id 1) calls as the last non-fold action, either
                    // with at least 75 BB effective among the players who put money in, or with
                    // the player's stack from 25 to 75 BB. Build stores this template as a new
                    // filter when its Id is 0.
                    var filter = Filter.Create(name)
                            .VillainRaises.Id(1).FirstRaiseOnStreet
                            .PlayerRaises.VillainCalls.EffStackAmongVpipMin(75).Id(1).LastNonFoldAction
                        .Or.VillainRaises.Id(1).FirstRaiseOnStreet
                            .PlayerRaises.Stack(25, 75).VillainCalls.Id(1).LastNonFoldAction.Build();
                    did3BetActionRows = filter.GetStreetOptions(Streets.Preflop).ActionRows;
                }
            }
            
            // The rename runs first and replaces "Raised 1st" with "Did 3Bet"; Change then turns
            // auto-naming off and assigns the CloneByProto result of the template rows to this
            // filter's preflop rows.
            return ChangeName(x => x.Replace("Raised 1st", "Did 3Bet")).Change(f =>
            {
                f.GetStreetOptions(Streets.Preflop).ActionRows = did3BetActionRows.CloneByProto();
            });
        }
        /// <summary>
        /// Same lookup-or-build pattern as Raised1stTo3Bet, for the filter named "Called 3Bet".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder CallRaiseToCall3Bet()
        {
            List<ActionRow> call3BetActionRows;

            var existing = Workflow.Get<Repository<Filter>>().GetByName("Called 3Bet");
            if (existing != null)
            {
                call3BetActionRows = existing.GetStreetOptions(Streets.Preflop).ActionRows;
            }
            else
            {
                // Template rows: the player makes the first raise, a villain re-raises, and the
                // player calls as the last non-fold action, either with at least 75 BB effective
                // among players who put money in, or with the player's stack from 25 to 75 BB.
                var filter = Filter.Create("Called 3Bet")
                        .PlayerRaises.FirstRaiseOnStreet.VillainRaises.PlayerCalls.EffStackAmongVpipMin(75)
                        .LastNonFoldAction.Or.PlayerRaises.Stack(25, 75).FirstRaiseOnStreet.VillainRaises
                        .PlayerCalls.LastNonFoldAction.Build();
                call3BetActionRows = filter.GetStreetOptions(Streets.Preflop).ActionRows;
            }

            // Turns "Called Raise" into "Called 3Bet" in the name, then sets the template's
            // preflop rows through CloneByProto.
            return ChangeName(x => x.Replace("Called Raise", "Called 3Bet")).Change(f =>
            {
                f.GetStreetOptions(Streets.Preflop).ActionRows = call3BetActionRows.CloneByProto();
            });
        }
        
        /// <summary>
        /// Unlike the two methods above, this one never looks in the repository; it builds the
        /// "Called Raise" template through Build on every call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatBuilder Call3BetToCallRaise()
        {
            // Template rows: a villain makes the first raise and the player calls as the last
            // non-fold action, with the same two stack alternatives as the 3-bet templates.
            var callRaiseOptions = Filter.Create("Called Raise")
                .VillainRaises.FirstRaiseOnStreet.PlayerCalls.EffStackAmongVpipMin(75)
                .LastNonFoldAction.Or.VillainRaises.Stack(25, 75).FirstRaiseOnStreet
                .PlayerCalls.LastNonFoldAction.Build();
            return ChangeName(x => x.Replace("Called 3Bet", "Called Raise")).Change(f =>
            {
                f.GetStreetOptions(Streets.Preflop).ActionRows = callRaiseOptions.GetStreetOptions(Streets.Preflop).ActionRows.CloneByProto();
            });
        }

        /// <summary>
        /// Returns the filter without storing it; parameter sorting happens only when a name exists
        /// and auto-naming is still on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Filter Compile()
        {
            if (_filter.Name != null)
            {
                if (_isAutoNaming)
                {
                    _filter.Name = PackageNameHelper.SortParameters(_filter.Name);
                }
            }
            return _filter;
        }

        /// <summary>
        /// Finishing step that stores the filter: it requires a name and always sorts the name
        /// parameters, whatever the auto-naming state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Filter Build()
        {
            if (_filter.Name == null)
            {
                throw new InvalidOperationException("Filter name is not defined");
            }

            _filter.Name = PackageNameHelper.SortParameters(_filter.Name);
            // Id 0 marks a new filter: it gets a generated id and is registered through the
            // factory, while a filter that already has an id is saved in place.
            if (_filter.Id == 0)
            {
                _filter.Id = IdHelper.GenerateUniqueId();
                Workflow.Get<Factory<Filter>>().CreateObject(_filter);
            }
            else
            {
                _filter.SaveEntity();
            }
            return _filter;
        }
    }
}
