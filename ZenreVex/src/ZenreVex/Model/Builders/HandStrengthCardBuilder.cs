/*
 * Fluent builder that appends items to a HandStrengthCard's Items list in call order: operator
 * tokens from the Or, And and Not properties, cells from Cell or the street helpers, and nested
 * cards from Card. The list reads left to right like an expression, e.g.
 * FlopHand(a).Or.FlopHand(b) stores a cell, an Or operator, then a cell.
 */
using ZenreVex.Common;
using ZenreVex.Poker;
using System;

namespace ZenreVex.Model.Builders
{
    public partial class HandStrengthCardBuilder
    {
        public HandStrengthCard _card = null;

        public static HandStrengthCardBuilder Create()
        {
            return new HandStrengthCardBuilder();
        }


        /// <summary>
        /// Reading any of these properties appends an operator; they are not pure getters.
        /// </summary>
        public HandStrengthCardBuilder Or => AddOperator(HandStrengthOperators.Or);
        public HandStrengthCardBuilder And => AddOperator(HandStrengthOperators.And);
        public HandStrengthCardBuilder AndNot => AddOperator(HandStrengthOperators.AndNot);
        public HandStrengthCardBuilder Not => AddOperator(HandStrengthOperators.Not);
        public HandStrengthCardBuilder OrNot => AddOperator(HandStrengthOperators.OrNot);

        /// <summary>
        /// Runs the lambda on a fresh builder and appends the card it builds, so a nested group
        /// becomes one item.
        /// </summary>
        public HandStrengthCardBuilder Card(Func<HandStrengthCardBuilder, HandStrengthCardBuilder> action)
        {
            AddItem(action(new HandStrengthCardBuilder()).Build());
            return this;
        }
        public HandStrengthCardBuilder FlopHand(HandValues handValue) { return Cell(x => x.FlopHand(handValue)); }
        public HandStrengthCardBuilder RiverHand(HandValues handValue) { return Cell(x => x.RiverHand(handValue)); }
        public HandStrengthCardBuilder TurnHand(HandValues handValue) { return Cell(x => x.TurnHand(handValue)); }
        public HandStrengthCardBuilder Cell(Func<HandStrengthCardCellBuilder, HandStrengthCardCellBuilder> action)
        {
            AddItem(action(new HandStrengthCardCellBuilder()).Build());
            return this;
        }

        public HandStrengthCardBuilder AddOperator(HandStrengthOperators op)
        {
            AddItem(new HandStrengthCardOperator() { Operator = op });
            return this;
        }
        public HandStrengthCardBuilder AddItem(ProtoObject obj)
        {
            _card.Items.Add(obj);
            return this;
        }
        /// <summary>
        /// Returns the held card reference itself rather than a copy.
        /// </summary>
        public HandStrengthCard Build()
        {
            return _card;
        }
    }
}
