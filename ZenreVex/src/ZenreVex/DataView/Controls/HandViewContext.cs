/*
 * Bundles what a hand view needs: a replayer hand list provider, note groups, view config, a
 * marked-hands flag, a focused player provider, and a filter that is resolved lazily from a custom
 * filter or an id.
 */
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using System.Collections.Generic;

namespace ZenreVex.DataView.Controls
{
    public class HandViewContext
    {
        public IReplayerHandListProvider ReplayerHandListProvider;

        public List<NoteGroup> NoteGroups;

        public int FilterId;
        public Filter CustomFilter;
        
        private Filter _filter;

        /// <summary>
        /// CustomFilter wins over FilterId. Once a non-null filter is cached, later changes to
        /// either field are not seen.
        /// </summary>
        public Filter Filter => _filter ?? (_filter = CustomFilter ?? FilterId.GetFilter());

        public ConfigHandView Config;
        
        public bool IsMarkedHandsList;
        public IFocusedPlayerProvider IFocusedPlayerProvider;
    }
}
