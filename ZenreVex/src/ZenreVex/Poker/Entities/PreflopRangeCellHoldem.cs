/*
 * Holds one preflop grid cell as read-only data: its number, row and column, pair, suited and
 * offsuit flags, a weight and a list of hand strings, all exposed through getters only. ToString
 * passes the cell number to PreflopDiagramHelper to get the cell's abbreviation.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.DataView;

namespace ZenreVex.Poker.Entities
{
	public partial class PreflopRangeCellHoldem
	{
		readonly byte _cellNmb;
	    readonly bool _pair;
	    readonly int _row;
	    readonly int _col;
	    readonly bool _suit;
	    readonly bool _offsuit;
	    readonly int _value;
        readonly List<string> _possibleHands;

		public byte CellNmb
		{
		    [MethodImpl(MethodImplOptions.NoInlining)]
			get { return _cellNmb; }
		}

        /// <summary>
        /// The int is cast to byte before chaining, so in an unchecked context only the low 8 bits
        /// are kept, e.g. 300 becomes 44.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public PreflopRangeCellHoldem(int cellNmb) : this((byte)cellNmb)
		{
		}

        public bool IsPair
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _pair; }
        }

        public int Row
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _row; }
        }

        public int Column
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _col; }
        }

        public bool IsSuit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _suit; }
        }

        public bool IsOffsuit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _offsuit; }
        }

        public int Weight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _value; }
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller that adds or removes items
        /// changes this cell's list even though the field is readonly.
        /// </summary>
        public List<string> PossibleHands
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _possibleHands; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return PreflopDiagramHelper.ToPreflopCellAbbr(CellNmb);
		}
	}
}
