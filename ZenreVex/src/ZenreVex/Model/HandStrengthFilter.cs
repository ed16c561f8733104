using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.DataView;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The hand strength part of a filter: the preflop range of the player's hole cards (one flag for each of the
    /// 169 cells of the preflop chart) and the card of hand value and board conditions on the later streets.
    /// </summary>
    [ProtoContract]
    public class HandStrengthFilter
    {
        /// <summary>
        /// This is the length of PreflopRange. Indices 0 to 168 are the chart cells passed to
        /// ToPreflopCellAbbr.
        /// </summary>
        public const int PreflopCellsCount = 169;

        [ProtoMember(1)]
        public bool[] PreflopRange;

        [ProtoMember(2)]
        public bool IsFullPreflopRange;

        [ProtoMember(3)]
        public HandStrengthCard Card;

        public HandStrengthFilter()
        {
            // A new filter allows every chart cell and has an empty card, so IsDefault is true for
            // it.
            PreflopRange = Enumerable.Repeat(true, PreflopCellsCount).ToArray();
            IsFullPreflopRange = true;
            Card = new HandStrengthCard();
        }

        /// <summary>The range holds some cells of the chart, not all of them.</summary>
        public bool IsPartialPreflopRange => PreflopRange != null && PreflopRange.Contains(true) && PreflopRange.Contains(false);

        /// <summary>The card holds a condition on the hand value or the board.</summary>
        public bool ContainsHandStrengthConditions => Card != null && !Card.IsEmpty;

        public bool IsDefault()
        {
            // A null range counts as full. An all-false range is not default, even though
            // IsPartialPreflopRange is also false for it.
            return !ContainsHandStrengthConditions && (PreflopRange == null || PreflopRange.All(x => x));
        }

        /// <summary>Whether the other part asks for the same hands.</summary>
        public bool Alternative(HandStrengthFilter other)
        {
            // A missing other part counts as default.
            if (other == null) return IsDefault();
            // && binds before ||, so this reads: both are default, or EqualsByProto holds for the
            // two.
            return IsDefault() && other.IsDefault() || this.EqualsByProto(other);
        }

        /// <summary>Whether the part asks for a board (a card of board conditions).</summary>
        public bool DependsOnBoard()
        {
            return Card != null && Card.RequiresBoardHit();
        }

        /// <summary>Whether the part asks for the player's hole cards: a partial preflop range or hand values.</summary>
        public bool DependsOnHoleCardsPS()
        {
            return IsPartialPreflopRange || Card != null && Card.HasHandValueConditions();
        }

        /// <summary>The part as text: the cells of a partial preflop range, then the conditions of the card.</summary>
        public FrameworkElement GetDescriptionView()
        {
            var lines = new List<string>();
            // A full range adds no line. A partial range is listed as chart cell abbreviations
            // joined by commas.
            if (IsPartialPreflopRange)
                lines.Add(string.Join(",", Enumerable.Range(0, PreflopRange.Length).Where(i => PreflopRange[i]).Select(i => i.ToPreflopCellAbbr())));
            if (ContainsHandStrengthConditions)
                lines.Add(Describe(Card));
            return new TextBlock { Text = string.Join("\n", lines), TextWrapping = TextWrapping.Wrap };
        }

        private static string Describe(HandStrengthCard card)
        {
            // Nested cards are wrapped in parentheses, in the same shape as the proxy expression.
            var text = "";
            foreach (var item in card.Items)
            {
                if (item is HandStrengthCard inner)
                    text += "(" + Describe(inner) + ")";
                else if (item is HandStrengthCardCell cell)
                    text += Describe(cell);
                else if (item is HandStrengthCardOperator op)
                    text += Describe(op.Operator);
            }
            return text;
        }

        private static string Describe(HandStrengthCardCell cell)
        {
            var parts = new List<string>();
            // Masks are shown as raw numbers and zero masks are left out, so a cell with none
            // gives "[]".
            if (cell.FlopHandValueMask != 0) parts.Add("flop " + cell.FlopHandValueMask);
            if (cell.FlopBoardMask != 0) parts.Add("flop board " + cell.FlopBoardMask);
            if (cell.TurnHandValueMask != 0) parts.Add("turn " + cell.TurnHandValueMask);
            if (cell.TurnBoardMask != 0) parts.Add("turn board " + cell.TurnBoardMask);
            if (cell.RiverHandValueMask != 0) parts.Add("river " + cell.RiverHandValueMask);
            if (cell.RiverBoardMask != 0) parts.Add("river board " + cell.RiverBoardMask);
            return "[" + string.Join("; ", parts) + "]";
        }

        private static string Describe(HandStrengthOperators op)
        {
            switch (op)
            {
                case HandStrengthOperators.And: return " AND ";
                case HandStrengthOperators.Or: return " OR ";
                case HandStrengthOperators.Not: return "NOT ";
                case HandStrengthOperators.AndNot: return " AND NOT ";
                // Covers OrNot and any other value.
                default: return " OR NOT ";
            }
        }
    }
}
