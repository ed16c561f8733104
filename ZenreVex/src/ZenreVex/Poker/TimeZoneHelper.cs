/*
 * Rewrites time zone abbreviations inside a date string as UTC offset text, using a fixed table
 * built by the static constructor. Keys are applied longest first, so "CET" becomes "+01:00"
 * before the shorter "ET" could turn its tail into "-05:00". Each Replace is ordinal and
 * case-sensitive, and it also matches text inside longer words.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex.Poker
{
	public class TimeZoneHelper
	{
		private static readonly Dictionary<string, string> TIME_ZONE_REPLACE_VALUES;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ReplaceTimeZoneAbbr(string dateStr)
		{
			return TIME_ZONE_REPLACE_VALUES.OrderByDescending(kv => kv.Key.Length).Aggregate(dateStr, (current, kv) => current.Replace(kv.Key, kv.Value));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static TimeZoneHelper()
		{
			TIME_ZONE_REPLACE_VALUES = new Dictionary<string, string>()
			{
				["UTC"] = "+0:00",
				["HST"] = "-10:00",
				["AKT"] = "-09:00",
				["PT"] = "-08:00",
				["MT"] = "-07:00",
				["CT"] = "-06:00",
				["ET"] = "-05:00",
				["AT"] = "-04:00",
				["NT"] = "-03:00",
				["ART"] = "-02:00",
				["BRT"] = "-01:00",
				["WET"] = "+0:00",
				["CET"] = "+01:00",
				["EET"] = "+02:00",
				["MSK"] = "+04:00",
				["IST"] = "+04:30",
				["CCT"] = "+08:00",
				["JST"] = "+09:00",
				["AWST"] = "+08:00",
				["ACST"] = "+09:30",
				["AEST"] = "+10:00",
				["NZT"] = "+12",
			};
		}
	}
}
