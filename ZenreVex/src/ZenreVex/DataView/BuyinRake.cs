/*
 * Buy-in and rake with a currency; BuyInTotal is null if either part is null, else their sum
 * passed through Rounded(2).
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public struct BuyinRake : IHasCurrency
	{
		public double? BuyIn;
		public double? Rake;
		public Currencies Currency { get; set; }

		public double? BuyInTotal
		{
			get
			{
				var dd = BuyIn + Rake;
				return dd == null ? null : dd.Value.Rounded(2);
			}
		}
	}
}
