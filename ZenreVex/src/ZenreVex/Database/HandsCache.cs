/*
 * Serves hands by database id through the base key-value cache's LoadItem, exposing that cache as
 * an IHandsProvider.
 */
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Database
{
    public class HandsCache : global::Common.KeyValueCache<int, Hand>, IHandsProvider
    {
        
        public Hand GetHand(int idInDatase)
        {
            return base.LoadItem(idInDatase);
        }
    }
}
