/*
 * Arranges a list of filters into a forest where each filter sits under an earlier filter it is a
 * subfilter of, and lets callers search that forest. FiltersGraphBuilder sorts a copy of the input
 * with a cached subfilter comparison, then walks it front to back, giving each unclaimed filter a
 * root node and pulling its subfilters into nested children. Filters are claimed by setting their
 * list slot to null, so no filter gets two nodes. FiltersGraph holds the resulting roots and
 * answers lookups by searching each root's subtree in turn.
 */
using ZenreVex.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace ZenreVex.Import
{
    public class FiltersGraph
    {
        /// <summary>
        /// Set by FiltersGraphBuilder.BuildGraph; the lookup methods below enumerate it without a
        /// null check.
        /// </summary>
        public List<FiltersGraphNode> RootNodes;

        /// <summary>
        /// Length of the builder's sorted list, so it counts every filter in the graph, not only
        /// the roots.
        /// </summary>
        public int FiltersCount;

        public FiltersGraphNode FirstNode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Null when RootNodes is null or empty.
                return RootNodes?.FirstOrDefault();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsRootNode(string filterName)
        {
            // Only the roots themselves are tested; a filter nested deeper gives false.
            return RootNodes.Any(x => x.IsNodeFor(filterName));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsInSubnode(Filter filter1, Filter filter2)
        {
            // filter1 must be in the graph, because the node FindNode returns for it is used
            // without a null check.
            return FindNode(filter1).Contains(FindNode(filter2));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsInSubnode(string filter1, string filter2)
        {
            return FindNode(filter1).Contains(FindNode(filter2));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraphNode FindRootNode(Filter filter)
        {
            // Returns the root whose subtree holds the filter, so a root can be returned for
            // itself.
            foreach (FiltersGraphNode node in RootNodes)
            {
                if (node.FindNode(filter) != null)
                {
                    return node;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraphNode FindNode(Filter filter)
        {
            // Roots are searched in order and the first match wins.
            foreach (FiltersGraphNode node in RootNodes)
            {
                FiltersGraphNode foundNode = node.FindNode(filter);
                if (foundNode != null)
                {
                    return foundNode;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraphNode FindNode(string filterName)
        {
            foreach (FiltersGraphNode node in RootNodes)
            {
                FiltersGraphNode foundNode = node.FindNode(filterName);
                if (foundNode != null)
                {
                    return foundNode;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringBuilder Print()
        {
            StringBuilder sb = new StringBuilder();
            // Each root then appends its own text to the same builder.
            sb.Append($"Total {RootNodes.Count} root filters\n");
            RootNodes.ForEach(x => x.Print(sb));
            return sb;
        }
    }

    public class FiltersGraphBuilder
    {
        /// <summary>
        /// Copy of the constructor's list that GetFiltersChain edits in place, setting claimed
        /// entries to null.
        /// </summary>
        private readonly List<Filter> sortedFilters;

        private readonly SubfiltersCache cache;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraphBuilder(List<Filter> filters)
        {
            cache = new SubfiltersCache(filters);
            sortedFilters = filters.ToList();
            // GetFiltersChain only looks forward from each filter, so a subfilter gets placed
            // under a parent only if this order puts it after that parent.
            sortedFilters.Sort(new SubfilterComparer(cache));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FiltersGraph BuildGraph()
        {
            // ToList runs the lazy GetFiltersChain to the end, so sortedFilters is fully rewritten
            // before the count is read.
            return new FiltersGraph()
            {
                RootNodes = GetFiltersChain(sortedFilters).ToList(),
                FiltersCount = sortedFilters.Count
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<FiltersGraphNode> GetFiltersChain(List<Filter> filters)
        {
            for (int i = 0; i < filters.Count; i++)
            {
                Filter f = filters[i];
                // A null slot means an earlier root already claimed this filter.
                if (f != null)
                {
                    FiltersGraphNode firstFilter = new FiltersGraphNode(f, null, new FilterCheckProxyConverter().Convert(f));
                    List<Filter> currentChain = new List<Filter>();
                    for (int secondI = i + 1; secondI < filters.Count; secondI++)
                    {
                        Filter f2 = filters[secondI];
                        if (f2 != null && cache.IsSubFilter(f2, f))
                        {
                            currentChain.Add(f2);
                            // Clearing the slot keeps the subfilter from becoming its own root
                            // later in this loop.
                            filters[secondI] = null;

                        }
                    }

                    // With no subfilters, the root gets no children.
                    if (currentChain.Count > 0)
                    {
                        BuildFiltersLine(currentChain, firstFilter);
                    }
                    yield return firstFilter;
                }

            }
        }

        /// <summary>
        /// Each filter in the list becomes a child of topFilter unless an earlier filter in the
        /// list is its parent. For example, with A on top and the list [B, C], where C is a
        /// subfilter of B, B goes under A and C goes under B. If C were not B's subfilter, it would
        /// go under A.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildFiltersLine(List<Filter> filters, FiltersGraphNode topFilter)
        {
            for (int i = 0; i < filters.Count; i++)
            {
                Filter f = filters[i];
                if (f != null)
                {
                    FiltersGraphNode node = new FiltersGraphNode()
                    {
                        Filter = f,
                        ParentNode = topFilter,
                        FilterCheckProxy = new FilterCheckProxyConverter().Convert(f)
                    };
                    // The cache decides which of topFilter's two child lists the node joins.
                    if (cache.RequiresHitCase(f, topFilter.Filter))
                    {
                        topFilter.ChildNodesCase.Add(node);
                    }
                    else
                    {
                        topFilter.ChildNodesOpp.Add(node);
                    }

                    List<Filter> foundDopFilters = new List<Filter>();
                    for (int foundNodesI = i + 1; foundNodesI < filters.Count; foundNodesI++)
                    {
                        Filter f2 = filters[foundNodesI];
                        if (f2 != null && cache.IsSubFilter(f2, f))
                        {
                            foundDopFilters.Add(f2);
                            // Clearing the slot in this list keeps the filter from also being
                            // added as a sibling of f.
                            filters[foundNodesI] = null;
                        }
                    }
                    // An empty list ends the recursion at once, because the loop does not run.
                    BuildFiltersLine(foundDopFilters, node);
                }

            }
        }
    }
}
