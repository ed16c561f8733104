/*
 * Loads hands one at a time from the database into an observable collection, walking a fixed list
 * of hand IDs in order on each LoadNextHandAsync call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
	/// <summary>
	/// Observable collection that loads the next hand from the database in a background task.
	/// </summary>
	[System.Obsolete]
	public class DelayedLoadingHandsCollection : ThreadSafeObservableCollection<Hand>
	{
		private readonly List<int> _handsIds;
		/// <summary>
		/// Index into _handsIds of the last hand added; it starts at -1, so the first call loads
		/// _handsIds[0].
		/// </summary>
		public int LoadedHandIndex { get; private set; } = -1;

		public DelayedLoadingHandsCollection(List<int> handsIds, List<Hand> initialHands = null) : base(initialHands)
		{
			this._handsIds = handsIds;
		}

		public virtual async void LoadNextHandAsync()
		{
			var isHandInDb = this._handsIds.Count > this.LoadedHandIndex + 1;
			if (!isHandInDb)
				return;

			// The database read runs on a background task; the hand is added and the index
			// advanced only after it completes.
			var newHand = await Task.Factory.StartNew(() => HandsFromDatabaseProvider.GetHand(this._handsIds[this.LoadedHandIndex + 1]));
			this.Add(newHand);
			this.LoadedHandIndex++;
		}
	}
}
