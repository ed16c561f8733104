using System.Collections.Generic;
using Common;

namespace ZenreVex.Common
{
    public partial class TreesSyncManager<T>
    {
        /// <summary>No tree yet (ModelModule adds the entities' tree); an entity created, cloned or deleted anywhere is
        /// added to or removed from every tree added.</summary>
        public TreesSyncManager()
        {
            // The subscriptions are made once per manager and are never undone here, so the
            // manager gets these events for as long as it lives.
            Trees = new List<MultiEntityRootFolder<T>>();
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<T>>().Subscribe(OnEntityCreated);
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<T>>().Subscribe(OnEntityCloned);
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<T>>().Subscribe(OnEntityDeleted);
        }
    }
}
