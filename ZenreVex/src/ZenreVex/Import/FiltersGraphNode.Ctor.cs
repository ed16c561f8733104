using ZenreVex.Model;

namespace ZenreVex.Import
{
    public partial class FiltersGraphNode
    {
        /// <summary>
        /// Leaves Filter null until it is set; ToString allows that.
        /// </summary>
        public FiltersGraphNode()
        {
        }

        /// <summary>The node of the filter (checked through its proxy) under the parent node; null for a root.</summary>
        public FiltersGraphNode(Filter filter, FiltersGraphNode parentNode, FilterCheckProxy filterCheckProxy)
        {
            Filter = filter;
            ParentNode = parentNode;
            FilterCheckProxy = filterCheckProxy;
        }
    }
}
