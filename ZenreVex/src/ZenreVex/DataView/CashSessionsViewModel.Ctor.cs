using System.Collections.ObjectModel;
using Common;
using ZenreVex.Import;

namespace ZenreVex.DataView
{
    public partial class CashSessionsViewModel
    {
        /// <summary>
        /// The player's cash sessions: none until loaded; each hand auto-imported (handled off the import's thread, once
        /// the sessions are loaded) joins the session it falls in or starts one.
        /// </summary>
        public CashSessionsViewModel()
        {
            // Empty until the sessions are loaded.
            Sessions = new ObservableCollection<CashSessionViewModel>();
            // Subscribed through the Async wrapper, so the handler runs on the thread pool rather
            // than on the publisher's thread.
            Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(HandAutoImportedGlobalHandlerAsync);
        }
    }
}
