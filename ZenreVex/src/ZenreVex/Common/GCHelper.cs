/*
 * Forces a full garbage collection and logs the collection counts afterwards.
 */
using Common;

namespace ZenreVex.Common
{
	public class GCHelper
	{
		#region Main Methods

		public static void CollectAndLog()
		{
			LogSessions.Main.LogMessage("GC.ApproachManual");
			// The counts logged next are totals since the process started, not just this
			// collection.
			System.GC.Collect();
			LogSessions.Main.LogMessage($"GC.CompletedManual: gen1 = {System.GC.CollectionCount(1)}, gen2 = {System.GC.CollectionCount(2)}, gen3 = {System.GC.CollectionCount(3)}");
		}
		#endregion
	}
}
