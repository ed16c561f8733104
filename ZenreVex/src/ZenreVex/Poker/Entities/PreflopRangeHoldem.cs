/*
 * Models a Hold'em preflop range as a list of hand numbers below 169, serialized by protobuf as
 * member 1, with a 169-entry bool array cache built lazily from that list. Range, AddHandNumber,
 * IsAllPairs and Equals all rely on the list and the array agreeing. AddHandNumber updates both,
 * but replacing PreflopHandNumbers after Range has been read leaves the old array in place, so the
 * list must be set before Range is first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.DataView;
using ZenreVex.Poker.Entities;
using ZenreVex.Properties;
using ProtoBuf;

namespace ZenreVex.Poker.Entities
{
	[ProtoContract]
	public partial class PreflopRangeHoldem : IEquatable<PreflopRangeHoldem>
	{
		private List<byte> _preflopHandNumbers;
		/// <summary>
		/// Null until Range is first read; it then marks every number in PreflopHandNumbers as
		/// true.
		/// </summary>
		private bool[] _range;

		/// <summary>
		/// Preflop hands numbers
		/// </summary>
		[ProtoMember(1)]
		public List<byte> PreflopHandNumbers
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _preflopHandNumbers;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_preflopHandNumbers = value;
			}
		}

		/// <summary>
		/// Range of 169 hands
		/// </summary>
		public bool[] Range
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// ToBoolArray treats a null list as empty, so a range with no numbers yet gets an
				// all-false array.
				return _range ?? (_range = ToBoolArray(PreflopHandNumbers));
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				_range = value;
			}
		}

		/// <summary>
		/// True if empty
		/// </summary>
		public bool IsEmpty
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return PreflopHandNumbers.Count == 0;
			}
		}

		/// <summary>
		/// True if full
		/// </summary>
		public bool IsFull
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return PreflopHandNumbers.Count == 169;
			}
		}

		public bool IsAllPairs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// A count of exactly 13, together with every pair cell being set in Range, means
				// the range holds the pair cells and nothing else, provided the list has no
				// duplicates.
				return PreflopHandNumbers.Count == 13 && PreflopRangeHelper.EnumeratePairCellNumbers().All(a => Range[a]);
			}
		}

		/// <summary>
		/// Create 169 boolean array representation
		/// </summary>
		/// <param name="preflopHandsIds"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool[] ToBoolArray(List<byte> preflopHandsIds)
		{
			var result = new bool[169];

			if (preflopHandsIds != null)
			{
				foreach (var handId in preflopHandsIds)
				{
					// A duplicate id just sets the same entry again; an id of 169 or more throws
					// IndexOutOfRangeException.
					result[handId] = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Enumerate range hands numbers
		/// </summary>
		/// <param name="range"></param>
		/// <exception cref="ArgumentException">If range is invalid</exception>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<byte> ToHandNumbers(bool[] range)
		{
			// Because this method is an iterator, these checks run only when enumeration starts,
			// not when the method is called.
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}
			if (range.Length != 169)
			{
				throw new ArgumentException($"Preflop range should have length 169 but {range.Length}");
			}

			for (var i = 0; i < range.Length; i++)
			{
				if (range[i])
				{
					// Indices come out in ascending order, e.g. an array with entries 5 and 2 set
					// yields 2, then 5.
					yield return (byte)i;
				}
			}
		}

		/// <summary>
		/// Add hand number if doesn't exists already
		/// </summary>
		/// <param name="handNumber"></param>
		/// <exception cref="ArgumentException" />.
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool AddHandNumber(int handNumber)
		{
			// Only the upper bound is checked; a negative number passes here and then fails when
			// Range is indexed.
			if (handNumber >= 169)
				throw new ArgumentException($"Invalid Holdem preflop range hand number {handNumber}. Should be less than 169");

			// Reading Range first also builds the cache, so the list and the array are both
			// current before either one changes.
			if (Range[handNumber])
				return false;

			PreflopHandNumbers.Add((byte)handNumber);
			Range[handNumber] = true;

			return true;
		}

		/// <summary>
		/// Get string representation of the range
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ToRangeString()
		{
			// A full range prints the AllHands resource text; otherwise the numbers are sorted by
			// their negated value and their cell abbreviations are joined with ", ".
			return IsFull ?
				Properties.Poker.AllHands : 
				PreflopHandNumbers.SortBy(x => -x).AggregateToStr(x => PreflopDiagramHelper.ToPreflopCellAbbr(x), ", ");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Equals(PreflopRangeHoldem other)
		{
			if (other == null)
				return false;

			// Comparing counts first is a quick way to rule out unequal ranges before both bool
			// arrays are compared.
			return PreflopHandNumbers.Count == other.PreflopHandNumbers.Count && PreflopRangeHelper.AreRangesEqual(Range, other.Range);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Equals(object obj)
		{
			// A null argument reaches the typed overload and returns false; an object of another
			// type throws InvalidCastException at the cast.
			return Equals((PreflopRangeHoldem)obj);
		}
	}
}
