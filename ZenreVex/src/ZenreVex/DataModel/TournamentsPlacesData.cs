/*
 * Counts finishing places into buckets and reports each bucket's share of all recorded places as a
 * percentage. AddPlace puts a place into slot min(place, 11) of PlaceCounts and bumps TotalPlaces.
 * Each percentage getter divides one slot by TotalPlaces, scales by 100 and rounds to one decimal.
 * PlaceCounts must be given an array of at least 12 elements before any call, since slot 11 is
 * read and written.
 */
using System;
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.DataModel
{
	public class TournamentsPlacesData
	{
		/// <summary>
		/// Slots 1 to 10 hold exact places and slot 11 holds every place of 11 or more; place 0 is
		/// accepted into slot 0, but no getter reports it.
		/// </summary>
		public int[] PlaceCounts;

		/// <summary>
		/// Raised once per AddPlace, including place 0, so it is the denominator for every
		/// percentage.
		/// </summary>
		public int TotalPlaces;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TournamentsPlacesData AddPlace(int place)
		{
			// Without this check a negative place would index below the array.
			if (place < 0)
			{
				throw new ArgumentException(string.Format("place can't be {0}", place));
			}
			// Place 14 lands in slot 11 together with places 11, 12 and so on.
			PlaceCounts[(place < 11) ? place : 11]++;
			TotalPlaces++;
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetPlaceCount(int place)
		{
			// Same clamp as AddPlace, so any place above 11 reads the shared slot 11.
			return PlaceCounts[(place < 11) ? place : 11];
		}

		public double Places1st
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Before any place is added TotalPlaces is 0, and this returns 0 instead of
				// dividing by zero.
				if (TotalPlaces != 0)
				{
					// With 3 firsts out of 8 places this gives 3 / 8 * 100 = 37.5.
					return (GetPlaceCount(1) / (double)TotalPlaces * 100.0).Rounded(1);
				}
				return 0.0;
			}
		}

		public double Places2st
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (TotalPlaces != 0)
				{
					return (GetPlaceCount(2) / (double)TotalPlaces * 100.0).Rounded(1);
				}
				return 0.0;
			}
		}

		public double Places3st
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (TotalPlaces != 0)
				{
					return (GetPlaceCount(3) / (double)TotalPlaces * 100.0).Rounded(1);
				}
				return 0.0;
			}
		}

		public double Places4st
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (TotalPlaces != 0)
				{
					return (GetPlaceCount(4) / (double)TotalPlaces * 100.0).Rounded(1);
				}
				return 0.0;
			}
		}

		public double Places5st
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (TotalPlaces != 0)
				{
					return (GetPlaceCount(5) / (double)TotalPlaces * 100.0).Rounded(1);
				}
				return 0.0;
			}
		}

		public double Places6st
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (TotalPlaces != 0)
				{
					return (GetPlaceCount(6) / (double)TotalPlaces * 100.0).Rounded(1);
				}
				return 0.0;
			}
		}

		public double Places7st
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (TotalPlaces != 0)
				{
					return (GetPlaceCount(7) / (double)TotalPlaces * 100.0).Rounded(1);
				}
				return 0.0;
			}
		}

		public double Places8st
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (TotalPlaces != 0)
				{
					return (GetPlaceCount(8) / (double)TotalPlaces * 100.0).Rounded(1);
				}
				return 0.0;
			}
		}

		public double Places9st
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (TotalPlaces != 0)
				{
					return (GetPlaceCount(9) / (double)TotalPlaces * 100.0).Rounded(1);
				}
				return 0.0;
			}
		}

		public double Places10st
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (TotalPlaces != 0)
				{
					return (GetPlaceCount(10) / (double)TotalPlaces * 100.0).Rounded(1);
				}
				return 0.0;
			}
		}

		public double Places11Higher
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (TotalPlaces != 0)
				{
					// Covers every place of 11 or more, because AddPlace clamps those into slot
					// 11.
					return (GetPlaceCount(11) / (double)TotalPlaces * 100.0).Rounded(1);
				}
				return 0.0;
			}
		}
	}
}
