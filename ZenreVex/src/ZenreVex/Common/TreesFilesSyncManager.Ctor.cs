using Common;

namespace ZenreVex.Common
{
    public partial class TreesFilesSyncManager<T>
    {
        /// <summary>An entity created in a folder of a tree (its CreateEntityCommand) has its file moved there from the
        /// entities' folder, where the factory saved it.</summary>
        public TreesFilesSyncManager()
        {
            // OnEntityCreated runs for every created entity of type T, whatever tree it ends up
            // in.
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<T>>().Subscribe(OnEntityCreated);
        }
    }
}
