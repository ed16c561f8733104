/*
 * Parses a table title by substring tests; the name is the trimmed text before the first '|', e.g.
 * "Table 7 | Level 3" gives "Table 7" and a tournament flag. A title without '|' makes Substring
 * throw.
 */
using ClientServerCommon;
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud;

public class TableTitleParserIPoker : ITableTitleDataHelper
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public TableTitleData GetData(string tableTitle)
	{
		TableTitleData tableTitleData = new TableTitleData
		{
			TableTitle = tableTitle,
			TableName = tableTitle.Substring(0, tableTitle.IndexOf("|", StringComparison.Ordinal)).Trim(),
			IsTourney = tableTitle.Contains("| Level"),
			IsZoom = tableTitle.StartsWith("Speed "),
			IsLimit = tableTitle.Contains("FL Hold'em"),
			IsOmaha = tableTitle.Contains(" Omaha ")
		};
		// Any non-Omaha title counts as Hold'em.
		tableTitleData.IsHoldem = !tableTitleData.IsOmaha;
		return tableTitleData;
	}
}
