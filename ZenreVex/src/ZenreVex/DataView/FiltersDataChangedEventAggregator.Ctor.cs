using Common;

namespace ZenreVex.DataView
{
	public partial class FiltersDataChangedEventAggregator
	{
		/// <summary>Passes each change of a player's statistics on to the subscribers of the filters that changed.</summary>
		public FiltersDataChangedEventAggregator()
		{
			// Every PsdChanged event is passed on per changed filter by _filterDataChanged.
			Workflow.EventAggregator.GetEvent<PsdChanged>().Subscribe(_filterDataChanged);
		}
	}
}
