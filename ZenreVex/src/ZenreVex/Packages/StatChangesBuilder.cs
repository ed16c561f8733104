/*
 * Fills a StatChanges object through a fluent builder in which each member mutates Changes and
 * returns the same builder, so calls chain. Position members set player or villain position flags,
 * either directly or from the first readable position text to the left of the cursor. Filter
 * members compose delegates into Changes.ActionOnFilter, appending each one so they later run
 * against a Filter in call order. Changes and Cursor are public fields that no member assigns, so
 * the caller must set both before chaining. Two trailing classes hold font settings keyed by
 * position, by street, or shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Packages
{
    public class StatChangesBuilder
    {
        public StatChanges Changes;
        public StatsTableCursor Cursor;

        /// <summary>
        /// Rejects a null cell before moving the cursor; the cursor is left unchanged in that case.
        /// </summary>
        public StatChangesBuilder MoveTo(StatsTableCell cell)
        {
            if (cell == null)
                throw new ArgumentNullException(nameof(cell));

            Cursor.To(cell);
            return this;
        }

        public StatChangesBuilder PlayerPositionFromLeftSide()
        {
            var position = default(Positions);

            // FirstOrDefault stops at the first textual cell whose text parses, so the captured
            // position holds that cell's parsed value when the search ends. If no cell matches,
            // PlayerPositions keeps whatever value it had.
            var textPositionCell = Cursor.GetLeftCells().FirstOrDefault(x => 
                x.IsTextual
                && PackageCellDataReader.TryReadPositions(x.TextContent.Text, out position));

            if (textPositionCell != null)
                Changes.PlayerPositions = position;

            return this;
        }

        public StatChangesBuilder VillainPositionFromLeftSide()
        {
            var position = default(Positions);

            // Same left-side scan as for the player, but it writes VillainPositions instead.
            var textPositionCell = Cursor.GetLeftCells().FirstOrDefault(x =>
                x.IsTextual
                && PackageCellDataReader.TryReadPositions(x.TextContent.Text, out position));

            if (textPositionCell != null)
                Changes.VillainPositions = position;

            return this;
        }

        public StatChangesBuilder VillainPosition(Positions pos)
        {
            Changes.VillainPositions = pos;
            return this;
        }

        public StatChangesBuilder PlayerPosition(Positions pos)
        {
            Changes.PlayerPositions = pos;
            return this;
        }

        /// <summary>
        /// Getters such as this one have side effects: merely reading the property sets both
        /// positions on Changes.
        /// </summary>
        public StatChangesBuilder BBvsSB => 
            PlayerOnBB.VillainOnSB;

        public StatChangesBuilder MP1vsMP2 =>
            PlayerPosition(Positions.MP1).VillainPosition(Positions.MP2);

        public StatChangesBuilder BlindsVsBTN
            => PlayerOnBlinds.VillainOnBTN;

        public StatChangesBuilder PlayerOnBTN => 
            PlayerPosition(Positions.BTN);

        public StatChangesBuilder PlayerOnSB =>
            PlayerPosition(Positions.SB);

        public StatChangesBuilder PlayerOnBB =>
            PlayerPosition(Positions.BB);

        /// <summary>
        /// Positions is combined bitwise here, so a single value stands for a set of seats.
        /// </summary>
        public StatChangesBuilder PlayerOnBlinds =>
            PlayerPosition(Positions.SB | Positions.BB | Positions.Straddle);

        public StatChangesBuilder PlayerOnEP =>
            PlayerPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP
                | Positions.MP1 | Positions.MP2);

        public StatChangesBuilder PlayerOnCO =>
            PlayerPosition(Positions.CO);

        public StatChangesBuilder VillainOnBB =>
            VillainPosition(Positions.BB);

        public StatChangesBuilder VillainOnBTN =>
            VillainPosition(Positions.BTN);

        public StatChangesBuilder VillainOnBtnCo =>
            VillainPosition(Positions.BTN | Positions.CO);

        public StatChangesBuilder VillainOnSB =>
            VillainPosition(Positions.SB);

        public StatChangesBuilder VillainOnBlinds =>
            VillainPosition(Positions.SB | Positions.BB);

        public StatChangesBuilder VillainOnEP =>
            VillainPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP
                | Positions.MP1 | Positions.MP2);

        /// <summary>
        /// The delegate runs when the filter is applied, not now, so it sees actions appended by
        /// earlier chained calls. For example, in PlayerRaises.IP the raise is already present when
        /// Last() picks the final action to mark. Last() throws if the sequence is empty.
        /// </summary>
        public StatChangesBuilder IP =>
            ChangeFilter(f => f.GetAllPlayerActions().Last().SetPar(
                ActionParameters.IsInPositionToEveryone, true))
            .Parameter("IP");

        public StatChangesBuilder OOP =>
            ChangeFilter(f => f.GetAllPlayerActions().Last().SetPar(
                ActionParameters.IsOutOfPositionToEveryone, true))
            .Parameter("OOP");

        public StatChangesBuilder PlayerRaises =>
            AddAction(ActionTypes.Raise, true);

        public StatChangesBuilder PlayerCalls =>
            AddAction(ActionTypes.Call, true);
          
        public StatChangesBuilder PlayerChecks =>
            AddAction(ActionTypes.Check, true);

        public StatChangesBuilder PlayerFolds =>
            AddAction(ActionTypes.Fold, true);

        public StatChangesBuilder PlayerBets =>
            AddAction(ActionTypes.Bet, true);

        public StatChangesBuilder VillainRaises =>
            AddAction(ActionTypes.Raise, false);

        public StatChangesBuilder VillainCalls =>
            AddAction(ActionTypes.Call, false);
          
        public StatChangesBuilder VillainChecks =>
            AddAction(ActionTypes.Check, false);

        public StatChangesBuilder VillainFolds =>
            AddAction(ActionTypes.Fold, false);

        public StatChangesBuilder VillainBets =>
            AddAction(ActionTypes.Bet, false);

        /// <summary>
        /// Adds the same action type to every action row of the last street's data. The boolean
        /// tells whether the action belongs to the player (true) or the villain (false).
        /// </summary>
        public StatChangesBuilder AddAction(ActionTypes actionType, bool isPlayersAction)
        {
            ChangeFilter(x => { x.GetLastActionsStreetData().ActionRows.ForEach(
                row => row.Actions.Add(new ActionInFilter(actionType, isPlayersAction, null))); });
            return this;
        }

        /// <summary>
        /// The first delegate is stored as is. Each later one wraps the previous delegate, so
        /// calling A then B yields x =&gt; { A(x); B(x); }.
        /// </summary>
        public StatChangesBuilder ChangeFilter(Action<Filter> action)
        {
            if (Changes.ActionOnFilter == null)
                Changes.ActionOnFilter = action;
            else
            {
                // The previous delegate is copied into a local. A lambda that read
                // Changes.ActionOnFilter would find itself there and recurse without end.
                var actionBuf = Changes.ActionOnFilter;
                Changes.ActionOnFilter = x =>
                {
                    actionBuf(x);
                    action(x);
                };
            }

            return this;
        }

        public StatChangesBuilder Parameter(string par)
        {
            Changes.Parameter = par;
            return this;
        }

        /// <summary>
        /// Same as BetSizing but bounds the amount as a ratio to the pot instead of in big blinds.
        /// </summary>
        public StatChangesBuilder BetSizingToPot(
            double left, double? right,
            Func<Filter, IEnumerable<ActionInFilter>> getActions)
        {
            return BetSizing(left, right, ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight,
                getActions);
        }

        public StatChangesBuilder BetSizing(
            double left, double? right, 
            Func<Filter, ActionInFilter> getAction)
        {
            // Wraps the single selected action in a one-item sequence so that the general overload
            // can handle it.
            return BetSizing(left, right, ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight, 
                x => getAction(x).ToIEnumerableWithSingleItem());
        }

        public StatChangesBuilder BetSizing(
            double left, double? right,
            Func<Filter, IEnumerable<ActionInFilter>> getActions)
        {
            return BetSizing(left, right, ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight,
                getActions);
        }

        /// <summary>
        /// The bounds are recorded on Changes immediately, but they are applied to the actions only
        /// when the composed filter runs.
        /// </summary>
        public StatChangesBuilder BetSizing(
            double left, double? right,
            ActionParameters leftPar, ActionParameters rightPar,
            Func<Filter, IEnumerable<ActionInFilter>> getActions)
        {
            ChangeFilter(filter =>
            {
                getActions(filter).ForEach(x =>
                {
                    x.SetPar(leftPar, left);
                    // A null right bound leaves the range open-ended. For example, BetSizing(2.5,
                    // null, ...) sets only AmountInBBLeft = 2.5 on each action and stores null in
                    // BetSizingRight.
                    if (right.HasValue)
                        x.SetPar(rightPar, right.Value);
                });
            });
            Changes.BetSizingLeft = left;
            Changes.BetSizingRight = right;
            return this;
        }

        public StatChangesBuilder Name(string statName)
        {
            Changes.Name = statName;
            return this;
        }
    }

    /// <summary>
    /// Groups font policies by position and by street, plus one common policy. The dictionaries are
    /// not created here and must be assigned before use.
    /// </summary>
    public class StatColorsProvider
    {
        public Dictionary<Positions, StatFontPolicy> PositionFontPolicies;
        public Dictionary<Streets, StatFontPolicy> StreetFontPolicies;
        public StatFontPolicy CommonFontPolicy;
    }

    /// <summary>
    /// Holds three font options that callers can choose between.
    /// </summary>
    public class StatFontPolicy
    {
        public FontOptions Primary;
        public FontOptions Usual;
        public FontOptions Secondary;
    }
}
