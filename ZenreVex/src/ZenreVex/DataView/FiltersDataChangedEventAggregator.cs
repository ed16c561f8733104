/*
 * Turns one filter change event into a data-changed notification per changed filter id.
 */
using ZenreVex.Poker;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class FiltersDataChangedEventAggregator : PlayerDataEventAggregator
	{
		private void _filterDataChanged(PsdChangedEventArgs e)
		{
			e.ChangedFiltersIds.ForEach(x => OnDataChanged(e.Player, x, e.GameType));
		}
	}
}
