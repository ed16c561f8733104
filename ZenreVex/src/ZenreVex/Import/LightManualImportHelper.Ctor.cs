using System;
using System.Threading;
using Common;
using ZenreVex.Database;

namespace ZenreVex.Import
{
    public partial class LightManualImportHelper
    {
        /// <summary>
        /// The light import of hands played from minDatePlayed on; bulkSize goes to the savers of the hands and
        /// summaries (the import number their rows get); the base stats of the players are added to as the hands come in.
        /// </summary>
        public LightManualImportHelper(LightImportObserver observer, CancellationToken cancellationToken, DateTime minDatePlayed, int bulkSize)
        {
            this.observer = observer;
            CancellationToken = cancellationToken;
            this.minDatePlayed = minDatePlayed;
            this.bulkSize = bulkSize;
            // Min starts at MaxValue and max at MinValue, so the first imported hand replaces
            // both. OnFinish treats values still at these bounds as "no hand imported".
            minDateParsed = DateTime.MaxValue;
            maxDateParsed = DateTime.MinValue;
            playerStatsBaseRepository = Workflow.Get<PlayersBaseStatsRepository>();
            checkDuplicates = Workflow.Get<CheckDuplicates>();
            // From here until Dispose, the hand history is marked inconsistent.
            StartImportOperations();
        }
    }
}
