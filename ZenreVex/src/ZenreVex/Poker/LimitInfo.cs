using System;
using Common;

namespace ZenreVex.Poker
{
	/// <summary>
	/// Limit info
	/// </summary>
	public class LimitInfo : IComparable<LimitInfo>, IComparable
	{
		/// <summary>
		/// true if limit cash
		/// </summary>
		public bool IsLimitCash;

		/// <summary>
		/// true if no limit cash
		/// </summary>
		public bool IsNoLimitCash;

		/// <summary>
		/// true if tourney
		/// </summary>
		public bool IsTourney;

		/// <summary>
		/// bb in cents
		/// </summary>
		public int BbInCents;

		/// <summary>
		/// buy in in cents
		/// </summary>
		public int BuyInInCents;

		/// <summary>
		/// Compare to limit
		/// </summary>
		///<returns>0 if ==, 1 if other low limit, -1 if other high limit</returns>
		public int CompareTo(LimitInfo other)
		{
			// Both sides go through LimitValue, so this throws when either instance has no type
			// flag set. A null other throws NullReferenceException.
			return LimitValue().CompareTo(other.LimitValue());
		}


		/// <summary>
		/// Get limit value
		/// </summary>
		public double LimitValue()
		{
		    // Flags are checked in this order, so if several are set, limit cash wins. Dividing
		    // the limit big blind by 2.5 puts it on the no-limit scale, e.g. a 500-cent big blind
		    // gives 200.
		    if (IsLimitCash) return BbInCents/2.5;
		    if (IsNoLimitCash) return BbInCents;
            // A 1000-cent buy-in gives 20.
            if (IsTourney) return BuyInInCents/50d;

            throw new InvalidOperationException("Can't get limit value");
		}

		///<summary>
		///Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
		///</summary>
		///
		///<returns>
		///A 32-bit signed integer that indicates whether this instance precedes, follows, or occurs in the same position in the sort order as the <paramref name="obj" /> parameter. Less than zero This instance precedes <paramref name="obj" /> in the sort order. Zero This instance occurs in the same position in the sort order as <paramref name="obj" />. Greater than zero This instance follows <paramref name="obj" /> in the sort order.
		///</returns>
		///
		///<param name="obj">An object to compare with this instance. </param>
		///<exception cref="T:System.ArgumentException">
		///<paramref name="obj" /> is not the same type as this instance. </exception>
		public int CompareTo(object obj) {
			return CompareTo(obj.Cast<LimitInfo>());
		}

		/// <summary>
		/// Get string
		/// </summary>
		public override string ToString()
		{
			// Here tourney is checked before limit cash, which is the reverse of the order in
			// LimitValue.
			switch (IsTourney ? 2 : (IsLimitCash ? 1 : (IsNoLimitCash ? 3 : 0)))
			{
				case 1:
					return "Limit " + BuyInInCents;
				case 2:
					return "Tourney " + BuyInInCents;
				case 3:
					return "NL " + BbInCents;
				default:
					return "Undefined";
			}
		}
	}
}
