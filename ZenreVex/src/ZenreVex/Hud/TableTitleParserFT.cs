/*
 * Parses a table title into flags by substring tests. The name is everything before the first
 * hyphen minus one more character, so "Table 1 - x" yields "Table 1"; a title with no hyphen gives
 * length -2 and Substring throws.
 */
using ClientServerCommon;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud;

public class TableTitleParserFT : ITableTitleDataHelper
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public TableTitleData GetData(string tableTitle)
	{
		TableTitleData tableTitleData = new TableTitleData
		{
			TableTitle = tableTitle,
			TableName = tableTitle.Substring(0, tableTitle.IndexOf("-", StringComparison.Ordinal) - 1),
			IsCap = (tableTitle.Contains("CAP") || tableTitle.Contains("Cap")),
			IsTourney = tableTitle.Contains("Tournament"),
			IsZoom = tableTitle.Contains(" Rush "),
			IsLimit = tableTitle.Contains("FL Hold'em"),
			IsOmaha = tableTitle.Contains(" Omaha ")
		};
		// Any non-Omaha title counts as Hold'em.
		tableTitleData.IsHoldem = !tableTitleData.IsOmaha;
		return tableTitleData;
	}
}
