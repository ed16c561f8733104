/*
 * Holds cumulative win-graph totals at a given Date, with each field tagged for protobuf.
 * FromWinGraphVector builds a point from a vector, subtracting two points gives the vector between
 * them, and Add folds a vector or a point into this one. ToVector turns a point back into a
 * vector. Add changes the object in place and returns it, and no method here changes Date.
 */
using System;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace ZenreVex.DataModel
{
	public class WinGraphPoint
	{
		[ProtoMember(1, IsRequired = false)]
		public DateTime Date;

		[ProtoMember(2, IsRequired = false)]
		public int HandsCount;

		[ProtoMember(3, IsRequired = false)]
		public double AmountWon;

		[ProtoMember(4, IsRequired = false)]
		public double AmountWonAtSD;

		[ProtoMember(5, IsRequired = false)]
		public double AmountWonWithoutSD;

		[ProtoMember(6, IsRequired = false)]
		public double AllinEV;

		[ProtoMember(7, IsRequired = false)]
		public double AmountWonInBB;

		[ProtoMember(8, IsRequired = false)]
		public double AmountWonAtSDInBB;

		[ProtoMember(9, IsRequired = false)]
		public double AmountWonWithoutSDInBB;

		[ProtoMember(10, IsRequired = false)]
		public double AllinEVInBB;

		/// <summary>
		/// None of the methods here read or copy it, so it keeps whatever value is set directly and
		/// is 0 otherwise.
		/// </summary>
		[ProtoMember(11, IsRequired = false)]
		public double AverageTablesCount;

		[ProtoMember(12, IsRequired = false)]
		public TimeSpan TimePlayed;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static WinGraphPoint FromWinGraphVector(WinGraphVector vector, DateTime date)
		{
			// A vector has a Period but no Date, so the caller supplies the date.
			return new WinGraphPoint
			{
				Date = date,
				HandsCount = vector.HandsCount,
				AmountWon = vector.AmountWon,
				AmountWonAtSD = vector.AmountWonAtSD,
				AmountWonWithoutSD = vector.AmountWonWithoutSD,
				AllinEV = vector.AllinEV,
				AmountWonInBB = vector.AmountWonInBB,
				AmountWonAtSDInBB = vector.AmountWonAtSDInBB,
				AmountWonWithoutSDInBB = vector.AmountWonWithoutSDInBB,
				AllinEVInBB = vector.AllinEVInBB,
				TimePlayed = vector.TimePlayed
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static WinGraphVector operator -(WinGraphPoint point1, WinGraphPoint point2)
		{
			// Subtracting an earlier point from a later one gives the change between them: 120
			// hands minus 80 hands yields HandsCount 40. If point1 has the earlier Date, Period is
			// negative.
			WinGraphVector result = default(WinGraphVector);
			result.Period = point1.Date - point2.Date;
			result.HandsCount = point1.HandsCount - point2.HandsCount;
			result.AmountWon = point1.AmountWon - point2.AmountWon;
			result.AmountWonAtSD = point1.AmountWonAtSD - point2.AmountWonAtSD;
			result.AmountWonWithoutSD = point1.AmountWonWithoutSD - point2.AmountWonWithoutSD;
			result.AllinEV = point1.AllinEV - point2.AllinEV;
			result.AmountWonInBB = point1.AmountWonInBB - point2.AmountWonInBB;
			result.AmountWonAtSDInBB = point1.AmountWonAtSDInBB - point2.AmountWonAtSDInBB;
			result.AmountWonWithoutSDInBB = point1.AmountWonWithoutSDInBB - point2.AmountWonWithoutSDInBB;
			result.AllinEVInBB = point1.AllinEVInBB - point2.AllinEVInBB;
			result.TimePlayed = point1.TimePlayed - point2.TimePlayed;
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public WinGraphPoint Add(WinGraphVector vector)
		{
			// The caller's object is changed and returned, so calls can be chained; Date stays as
			// it was.
			HandsCount += vector.HandsCount;
			AmountWon += vector.AmountWon;
			AllinEV += vector.AllinEV;
			AmountWonAtSD += vector.AmountWonAtSD;
			AmountWonWithoutSD += vector.AmountWonWithoutSD;
			AllinEVInBB += vector.AllinEVInBB;
			AmountWonInBB += vector.AmountWonInBB;
			AmountWonWithoutSDInBB += vector.AmountWonWithoutSDInBB;
			AmountWonAtSDInBB += vector.AmountWonAtSDInBB;
			TimePlayed += vector.TimePlayed;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public WinGraphPoint Add(WinGraphPoint point)
		{
			// Adds another point's totals field by field and ignores its Date.
			HandsCount += point.HandsCount;
			AmountWon += point.AmountWon;
			AllinEV += point.AllinEV;
			AmountWonAtSD += point.AmountWonAtSD;
			AmountWonWithoutSD += point.AmountWonWithoutSD;
			AllinEVInBB += point.AllinEVInBB;
			AmountWonInBB += point.AmountWonInBB;
			AmountWonWithoutSDInBB += point.AmountWonWithoutSDInBB;
			AmountWonAtSDInBB += point.AmountWonAtSDInBB;
			TimePlayed += point.TimePlayed;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public WinGraphVector ToVector()
		{
			// Period is left at its default of zero, because a single point spans no time.
			WinGraphVector result = default(WinGraphVector);
			result.AmountWon = AmountWon;
			result.AllinEV = AllinEV;
			result.AmountWonAtSD = AmountWonAtSD;
			result.AmountWonWithoutSD = AmountWonWithoutSD;
			result.AllinEVInBB = AllinEVInBB;
			result.AmountWonInBB = AmountWonInBB;
			result.AmountWonWithoutSDInBB = AmountWonWithoutSDInBB;
			result.AmountWonAtSDInBB = AmountWonAtSDInBB;
			result.TimePlayed = TimePlayed;
			result.HandsCount = HandsCount;
			return result;
		}
	}
}
