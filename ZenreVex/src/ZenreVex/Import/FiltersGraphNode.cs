/*
 * Represents a tree of filters in which each node wraps one Filter and keeps its children in two
 * separate lists, one for the case branch and one for the opp branch. Lookups, descendant
 * enumeration and containment checks all walk the tree depth-first, visiting case children before
 * opp children. Print renders the same walk as indented text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    public partial class FiltersGraphNode
    {
        public Filter Filter;
        public FilterCheckProxy FilterCheckProxy;
        public FiltersGraphNode ParentNode;
        public int IndexInParentNode;
        /// <summary>
        /// Case-branch children; Print tags them [case], and every traversal visits them before
        /// ChildNodesOpp.
        /// </summary>
        public List<FiltersGraphNode> ChildNodesCase = new List<FiltersGraphNode>();
        public List<FiltersGraphNode> ChildNodesOpp = new List<FiltersGraphNode>();

        /// <summary>
        /// Union yields case children first and drops a node already present in either list, by the
        /// default equality comparer.
        /// </summary>
        public IEnumerable<FiltersGraphNode> ChildNodes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => ChildNodesCase.Union(ChildNodesOpp);
        }

        public bool HasChildNodesCase
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => ChildNodesCase.Count > 0;
        }

        public bool HasChildNodesOpp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => ChildNodesOpp.Count > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsNodeFor(Filter filter) => Filter == filter;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsNodeFor(string filterName) => Filter.Name == filterName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraphNode FindNode(Filter filter) => FindNode(x => x.IsNodeFor(filter));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraphNode FindNode(string filterName) => FindNode(x => x.IsNodeFor(filterName));

        /// <summary>
        /// Pre-order search: this node is tested before its children and the first match wins; null
        /// means nothing in the subtree matched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraphNode FindNode(Func<FiltersGraphNode, bool> predicate)
        {
            if (predicate(this)) return this;

            foreach (FiltersGraphNode childNode in ChildNodes)
            {
                FiltersGraphNode foundNode = childNode.FindNode(predicate);
                if (foundNode != null) return foundNode;
            }

            return null;
        }

        /// <summary>
        /// Yields every descendant in pre-order but not this node itself, so Contains checks
        /// descendants only.
        /// </summary>
        public IEnumerable<FiltersGraphNode> AllChildNodes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                var node = this;

                foreach (var childNode in node.ChildNodes)
                {
                    yield return childNode;

                    foreach (var grandChildNode in childNode.AllChildNodes)
                        yield return grandChildNode;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Contains(FiltersGraphNode node) => AllChildNodes.Contains(node);

        /// <summary>
        /// Each level adds a tab to the prefix; a root A with one case child B prints "A -&gt; 1,
        /// 0" and then a tab-indented "[case] B -&gt; 0, 0". Only the top call, where isCase is
        /// null, omits the tag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Print(StringBuilder sb, string prefix = "", bool? isCase = null)
        {
            if (isCase != null) sb.AppendLine($"{prefix}{(isCase.Value ? "[case]" : "[opp]")} {Filter.Name} -> {ChildNodesCase.Count}, {ChildNodesOpp.Count}");
            else sb.AppendLine(prefix + Filter.Name + $" -> {ChildNodesCase.Count}, {ChildNodesOpp.Count}");

            foreach (var childNode in ChildNodesCase)
                childNode.Print(sb, "\t" + prefix, true);

            foreach (var childNode in ChildNodesOpp)
                childNode.Print(sb, "\t" + prefix, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() => Filter?.Name;
    }
}
