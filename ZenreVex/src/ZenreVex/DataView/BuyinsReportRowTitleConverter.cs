/*
 * Turns a BuyinRake row title into text: the Undefined resource if there is no buy-in, only the
 * buy-in for Points, else buy-in plus rake, each prefixed with the currency abbreviation.
 */
using System;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class BuyinsReportRowTitleConverter : IReportRowTitleConverter
	{
		public string Convert(object rowTitle)
		{
			BuyinRake bi = (BuyinRake)rowTitle;
			string sc = bi.Currency.ToAbbreviation();
			if (!bi.BuyIn.HasValue)
				return Properties.Common.Undefined;
			else if (bi.Currency == Currencies.Points)
				return $"{bi.Currency.ToAbbreviation()}{bi.BuyIn}";
			return $"{sc}{bi.BuyIn}+{sc}{bi.Rake}";
		}

		public bool CanConvert(object rowTitle)
		{
			return rowTitle is BuyinRake;
		}
	}
}
