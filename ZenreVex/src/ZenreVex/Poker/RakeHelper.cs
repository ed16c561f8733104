/*
 * Estimates rake at 4.5% of the pot, capped at 3 in total, with both values set by the static
 * constructor. The two-argument overload charges only the share of the cap that the added chips
 * can still use. For example, pot 80 after adding 20: rake before is 2.7, the delta of 0.9 would
 * pass 3, so it returns 0.3.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Poker
{
	public static class RakeHelper
	{
		private static double PercRake;
		private static double MaxRake;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetRakeApprox(double curPot, double potDelta)
		{
			var potBefore = curPot - potDelta;
			var rakeBefore = potBefore * PercRake;

			if (rakeBefore >= MaxRake)
				return 0;

			var deltaRake = potDelta * PercRake;

			if (rakeBefore + deltaRake >= MaxRake)
				return Math.Round(MaxRake - rakeBefore, 2, MidpointRounding.ToEven);

			return Math.Round(deltaRake , 2, MidpointRounding.ToEven);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetRakeApprox(double pot)
		{
			// Passing the whole pot as the delta makes the earlier pot zero, so the result is
			// min(pot × 0.045, 3), rounded.
			return GetRakeApprox(pot, pot);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static RakeHelper()
		{
			PercRake = 0.045;
			MaxRake = 3;
		}
	}
}
