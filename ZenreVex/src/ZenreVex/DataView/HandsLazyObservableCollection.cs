/*
 * A lazy collection of hands keyed by id, in which LoadItem fetches each hand from
 * HandsFromDatabaseProvider on demand.
 */
namespace ZenreVex.DataView
{
    using Database;
    using ZenreVex.Common.Infrastructure;
    using ParseAndProcess;

    public partial class HandsLazyObservableCollection : LazyObservableCollection<int, Hand>
    {
        public override Hand LoadItem(int handId)
        {
            return HandsFromDatabaseProvider.GetHand(handId);
        }
    }
}
