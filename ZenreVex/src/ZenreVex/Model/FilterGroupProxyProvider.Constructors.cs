using Common;
using ZenreVex.Common;
using ZenreVex.Import;

namespace ZenreVex.Model
{
    public partial class FilterGroupProxyProvider
    {
        /// <summary>The filter groups' proxies, made by FilterGroupProxyConverter; a group's proxy is made anew when its
        /// group or the group's filter is saved.</summary>
        public FilterGroupProxyProvider() : base(new FilterGroupProxyConverter())
        {
            // Groups are keyed to filters, so a saved filter renews each group proxy whose
            // FilterId matches its Id.
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Subscribe(UpdateProxy);
        }
    }
}
