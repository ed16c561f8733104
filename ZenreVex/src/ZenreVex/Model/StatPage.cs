using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A tab of a popup: its items (stats tables, notes, diagrams, inner popups) placed on the page.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class StatPage : MultiEntity, IHasRequiredStatsToImport
    {
        [ProtoMember(1)]
        public string Title;
        /// <summary>
        /// Starts empty, so the queries below can enumerate a new page.
        /// </summary>
        [ProtoMember(2)]
        public List<StatPageItem> StatPageItems = new List<StatPageItem>();

        /// <summary>
        /// Null when the page holds no table. Inner popups are not searched.
        /// </summary>
        public StatsTable FirstTable => GetStatsTables().FirstOrDefault();

        public IEnumerable<StatsTable> GetStatsTables() => StatPageItems.Select(x => x.Content).OfType<StatsTable>();

        /// <summary>
        /// Returns the first matching item, or null when none holds the content.
        /// </summary>
        public StatPageItem GetStatPageItem(ProtoObject content) => StatPageItems.FirstOrDefault(x => x.Content == content);

        /// <summary>
        /// The popups placed on this page as items.
        /// </summary>
        public IEnumerable<Popup> GetChildPopups() => StatPageItems.Select(x => x.Content).OfType<Popup>();

        /// <summary>
        /// The items of this page and of the pages of its inner popups.
        /// </summary>
        public IEnumerable<StatPageItem> GetAllStatPageItems() =>
            StatPageItems.Concat(GetChildPopups().SelectMany(x => x.GetAllStatPageItems()));

        public IEnumerable<StatsTable> GetAllStatsTables() => GetAllStatPageItems().Select(x => x.Content).OfType<StatsTable>();

        public IEnumerable<NotesContainer> GetAllNotesContainers() => GetAllStatPageItems().Select(x => x.Content).OfType<NotesContainer>();

        /// <summary>
        /// The items and the table cells that hold a filter, inner popups included.
        /// </summary>
        public IEnumerable<IFilterContainer> GetAllFilterContainers()
        {
            // Materialized once, so the recursive walk over inner popups is not run again for the
            // second query.
            var contents = GetAllStatPageItems().Select(x => x.Content).ToList();
            // Union drops a container that is found more than once.
            return contents.OfType<IFilterContainer>()
                .Union(contents.OfType<StatsTable>().SelectMany(x => x.Cells).Select(x => x.Content).OfType<IFilterContainer>());
        }

        /// <summary>
        /// Covers inner popups too, through GetAllStatPageItems.
        /// </summary>
        public IEnumerable<RequiredStats> GetRequiredStatsToImport() => GetAllStatPageItems().SelectMany(x => x.GetRequiredStatsToImport());

        /// <summary>
        /// A copy of this page with new ids.
        /// </summary>
        public StatPage Clone()
        {
            // The copy is made first, so only the copy gets new ids and the source keeps its own.
            var statPage = this.CloneByProto();
            statPage.RenewIds();
            return statPage;
        }

        public void RenewIds()
        {
            Id = IdHelper.GenerateUniqueId();
            // Each item gets a fresh IdInPage.
            StatPageItems.ForEach(x => x.RenewId());
            // Inner popups on this page renew their ids as well.
            GetChildPopups().ForEach(x => x.RenewIds());
        }

        /// <summary>
        /// E.g. StatPage "Main" [17].
        /// </summary>
        public override string ToString() => $"StatPage \"{Title}\" [{Id}]";
    }
}
