namespace ZenreVex.Common
{
    public partial class ProgressViewModel
    {
        /// <summary>
        /// Shows the provider's progress, read every progressUpdateInterval ms while its work runs.
        /// </summary>
        public ProgressViewModel(IProgressProvider progressProvider)
        {
            IProgressProvider = progressProvider;
            // The timer must exist before Started can fire, because Start starts it.
            Subscribe();
            progressProvider.Started += Start;
            progressProvider.Completed += Stop;
        }
    }
}
