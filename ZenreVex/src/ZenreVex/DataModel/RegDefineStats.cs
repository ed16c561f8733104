/*
 * Derives VPIP and PFR percentages from hand counts, evaluated lazily on first access.
 */
using System;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
	public partial class RegDefineStats
	{
		public NicknameRoom NicknameRoom;
		public int          Hands;
		public int          HandsVpip;
		public int          HandsPfr;
		
		private Lazy<double> lazyVpip;
		public Lazy<double> lazyPfr;
		
		public double Vpip => lazyVpip.Value;
		
		public double Pfr => lazyPfr.Value;
		
		private double calculateVpip()
		{
			// The ratio is rounded to two decimals before scaling: 37 of 120 hands gives 0.308,
			// then 0.31, about 31. Zero hands yields 100.
			if(Hands != 0)
				return Math.Round(Convert.ToDouble(HandsVpip) / Hands, 2) * 100;
			return 100;
		}
		
		private double calculatePfr()
		{
			if(Hands != 0)
				return Math.Round(Convert.ToDouble(HandsPfr) / Hands, 2) * 100;
			return 100;
		}
	}
}
