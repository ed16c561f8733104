/*
 * Models a tree of hand strength conditions whose Items list, in order, mixes nested cards, leaf
 * cells and operators. Recursive walks find the latest street used, whether board or hand-value
 * conditions appear, and collect every cell. GetHandStrengthProxy flattens the tree into a boolean
 * expression string. In that string each cell becomes a generated numeric id, nested cards are
 * wrapped in parentheses and operators become &, | or !. It returns the expression along with the
 * cells keyed by those ids.
 */
using Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Model.Builders;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    [ProtoContract]
    public partial class HandStrengthCard : ProtoObject
    {
        public bool IsEmpty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Items.Count == 0 || GetAllHandStrengthCardCells().All(x => x.IsEmpty); }
        }

        [ProtoMember(1)]
        public List<ProtoObject> Items;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HandStrengthCardBuilder Create()
        {
            return new HandStrengthCardBuilder();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Streets? LastStreet()
        {
            // -1 stands for "no street yet", and the largest numeric Streets value among children
            // wins.
            int res = -1;

            foreach (ProtoObject item in Items)
            {
                if (item is HandStrengthCard)
                {
                    int? lastStreetOfChild = (int?)item.Cast<HandStrengthCard>().LastStreet();

                    res = Math.Max(res, lastStreetOfChild ?? -1);
                }
                else if (item is HandStrengthCardCell)
                {
                    int? lastStreetOfHsc = (int?)item.Cast<HandStrengthCardCell>().LastStreet();

                    res = Math.Max(res, lastStreetOfHsc ?? -1);
                }
            }

            // No child reported a street, so the card has none either.
            if (res == -1) return null;

            return (Streets)res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RequiresBoardHit()
        {
            foreach (ProtoObject item in Items)
            {
                // Recursion into nested cards stops at the first item that needs a board hit.
                if (item is HandStrengthCard && item.Cast<HandStrengthCard>().RequiresBoardHit()) return true;
                if (item is HandStrengthCardCell && item.Cast<HandStrengthCardCell>().RequiresBoardHit) return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasHandValueConditions()
        {
            foreach (ProtoObject item in Items)
            {
                if (item is HandStrengthCard && item.Cast<HandStrengthCard>().HasHandValueConditions()) return true;
                // For a leaf cell, any set hand-value mask on any street counts as a hand-value
                // condition.
                if (item is HandStrengthCardCell && item.Cast<HandStrengthCardCell>().RequiresKnowCards) return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandStrengthProxy GetHandStrengthProxy()
        {
            // An empty card yields null rather than a proxy, so callers must handle a missing
            // proxy.
            if (IsEmpty) return null;

            return GetHandStrengthProxy(IdHelper.GenerateUniqueId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<HandStrengthCardCell> GetAllHandStrengthCardCells()
        {
            // Union drops repeated cells under the default equality comparer.
            return Items.OfType<HandStrengthCardCell>()
                .Union(Items.OfType<HandStrengthCard>().SelectMany(x => x.GetAllHandStrengthCardCells()));
        }

        /// <summary>
        /// The same id function is passed down to nested cards, so every cell in the tree draws
        /// from one id sequence. For example, items [cell, And, card(cell, Or, cell)] with ids 1,
        /// 2, 3 give "1 &amp; (2 | 3)".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandStrengthProxy GetHandStrengthProxy(Func<int> getNextIdFunc)
        {
            HandStrengthProxy res = new HandStrengthProxy();
            Expression expressionResult = new Expression();

            foreach (ProtoObject item in Items)
            {
                if (item is HandStrengthCard)
                {
                    expressionResult.InsertAtEnd("(");
                    HandStrengthProxy hsp = item.Cast<HandStrengthCard>().GetHandStrengthProxy(getNextIdFunc);
                    // A nested card with no expression contributes "True", so the parentheses
                    // never end up empty.
                    expressionResult.InsertAtEnd(hsp.Exression ?? bool.TrueString);
                    // Nested cells are merged into this proxy's cells, keeping the ids they got
                    // inside the nested card.
                    hsp.Cells.ForEach(x => res.Cells.Add(x.Key, x.Value));
                    expressionResult.InsertAtEnd(")");
                }
                else if (item is HandStrengthCardCell)
                {
                    // The key is written with the invariant culture, so it matches the digits
                    // inserted into the expression text.
                    int generatedId = getNextIdFunc();
                    res.Cells.Add(generatedId.ToString(CultureInfo.InvariantCulture), (HandStrengthCardCell)item);
                    expressionResult.InsertAt(generatedId);
                }
                else if (item is HandStrengthCardOperator)
                {
                    HandStrengthCardOperator hscOp = (HandStrengthCardOperator)item;
                    // Operator values other than these five add no text.
                    if (hscOp.Operator == HandStrengthOperators.And)
                    {
                        expressionResult.InsertAt(" & ");
                    }
                    else if (hscOp.Operator == HandStrengthOperators.Or)
                    {
                        expressionResult.InsertAt(" | ");
                    }
                    else if (hscOp.Operator == HandStrengthOperators.Not)
                    {
                        expressionResult.InsertAt("!");
                    }
                    else if (hscOp.Operator == HandStrengthOperators.AndNot)
                    {
                        expressionResult.InsertAt(" & !");
                    }
                    else if (hscOp.Operator == HandStrengthOperators.OrNot)
                    {
                        expressionResult.InsertAt(" | !");
                    }
                }
            }

            // An empty or whitespace-only expression is reported as null.
            res.Exression = string.IsNullOrWhiteSpace(expressionResult.Expr) ? null : expressionResult.Expr;
            // A lone negated cell such as "!4" is not treated as a single-cell expression, but
            // "(5)" from a nested card is.
            res.IsSingleCellExpression = res.Cells.Count == 1 && res.Exression != null && !res.Exression.StartsWith("!");

            return res;
        }

        /// <summary>
        /// Builds a string by inserting text at a cursor Position. The callers here always insert
        /// at the cursor and advance past what they wrote, so the cursor stays at the end of the
        /// text.
        /// </summary>
        class Expression
        {
            public string Expr = "";
            public int Position;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InsertSpace()
            {
                Expr = Expr.Insert(Position, " ");
                Position++;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InsertParentheses()
            {
                // The cursor moves past "(" only, so following inserts land inside the
                // parentheses.
                Expr = Expr.Insert(Position, "()");
                Position++;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InsertAt(string tag)
            {
                Expr = Expr.Insert(Position, tag);
                Position += tag.Length;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InsertAt(int cellId)
            {
                // The old cursor is kept before advancing, so the id lands where the cursor was,
                // as in the string overload.
                var position = Position;
                var tag = cellId.ToString(CultureInfo.InvariantCulture);
                Position += tag.Length;

                Expr = Expr.Insert(position, tag);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InsertAtEnd(string tag)
            {
                Expr = Expr.Insert(Position, tag);
                Position += tag.Length;
            }
        }
    }
}
