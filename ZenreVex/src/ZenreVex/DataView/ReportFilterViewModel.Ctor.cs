using Common;

namespace ZenreVex.DataView
{
    public partial class ReportFilterViewModel
    {
        /// <summary>The report's filter (the hands' filter, the tournaments' filter and the rebuys), read from the model when asked.</summary>
        public ReportFilterViewModel(ReportFilter model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }
    }
}
