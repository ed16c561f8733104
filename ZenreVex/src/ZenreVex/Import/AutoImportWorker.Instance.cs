using Common;

namespace ZenreVex.Import
{
    public partial class AutoImportWorker
    {
        /// <summary>The program's auto import worker, the one kept in Workflow.</summary>
        public static AutoImportWorker Instance => Workflow.Get<AutoImportWorker>();
    }
}
