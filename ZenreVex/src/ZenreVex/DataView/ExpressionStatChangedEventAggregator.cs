using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	/// <summary>
	/// Tells the subscribers of an expression stat of a player that it changed: when a change of the player's statistics
	/// touches a filter that the expression reads.
	/// </summary>
	public class ExpressionStatChangedEventAggregator : PlayerDataEventAggregator
	{
		public ExpressionStatChangedEventAggregator()
		{
			Workflow.EventAggregator.GetEvent<PsdChanged>().Subscribe(_expressionStatDataChanged);
		}

		private void _expressionStatDataChanged(PsdChangedEventArgs e)
		{
			// Each expression stat sharing at least one filter id with the change is notified
			// once, for the changed player and game type; stats without filters are skipped.
			Workflow.Get<Repository<ExpressionStat>>().ListObjects
				.Where(x => x.Expression?.FiltersIds != null && x.Expression.FiltersIds.Intersect(e.ChangedFiltersIds).Any())
				.ForEach(x => OnDataChanged(e.Player, x.Id, e.GameType));
		}
	}
}
