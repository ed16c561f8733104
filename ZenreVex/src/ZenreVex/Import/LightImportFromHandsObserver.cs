/*
 * Reports import progress measured against a known hand total and falls back to a plain count when
 * no total is set.
 */
using Common;
using ZenreVex.Properties;

namespace ZenreVex.Import
{
	public class LightImportFromHandsObserver : LightImportObserver
	{
		private int handsToImportCount;
		public int HandsToImportCount
		{
			get
			{
				return handsToImportCount;
			}
			set
			{
				handsToImportCount = value;
			}
		}

		public override double ProgressPercents
		{
			get
			{
				// Without a positive total, progress jumps from 0 straight to 100 on completion.
				if (HandsToImportCount <= 0)
					return IsCompleted ? 100 : 0;

				// E.g. 250 of 1000 hands processed gives 25.
				return HandsProcessedCount * 100d / HandsToImportCount;
			}
		}

		public override string ProgressDetails
		{
			get
			{
				// The duplicates suffix is null, and so prints nothing, unless at least one
				// duplicate was seen.
				if (HandsToImportCount > 0)
					return string.Format("{0}/{1} {3}, {4} {5}{2}", HandsProcessedCount, HandsToImportCount,
						DuplicatesCount > 0 ? ", " + DuplicatesCount + " " + MainWindow.Duplicates : null, MainWindow.Hands,
						Speed.Rounded(0), MainWindow.HandsPerSecond);
				return string.Format("{0} {2},{3} {4}{1}", HandsProcessedCount,
					DuplicatesCount > 0 ? ", " + DuplicatesCount + " " + MainWindow.Duplicates : null, MainWindow.Hands,
					Speed.Rounded(0), MainWindow.HandsPerSecond);
			}
		}
	}
}
