/*
 * Models a popup as an ordered list of stat pages (tabs) that is stored with protobuf. It offers
 * title lookups, queries that walk every page for items, tables, cells, notes containers, filter
 * containers and required stats, and collection of the filter and template ids the popup refers
 * to. The filter-import methods share a caller-supplied set of visited page ids, which
 * GetFiltersToImport adds to while it is being enumerated. After deserialization, the legacy
 * IsVertical flag is moved into TabsPlacement. Clone and RenewIds give the popup fresh ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
	[Serializable]
	[ProtoContract]
	public partial class Popup : ProtoObject, IHasFiltersToImport, IHasId, IHasDisplayFilters, ICloneable<Popup>, IHasRequiredStatsToImport
	{

		[ProtoMember(1)]
		public List<StatPage> StatPages { get; set; }

		/// <summary>
		/// Kept so that tag 2 still deserializes; OnDeserialized turns a true value into
		/// TabsPlacement.
		/// </summary>
		[ProtoMember(2)]
		[Obsolete("В 3.1.14 начал использовать TabsPlacement")]
		public bool IsVertical { get; set; }

		[ProtoMember(5)]
		public string Background;

		[ProtoMember(6)]
		public bool IsSmallerTabsSize;

		[ProtoMember(7)]
		public int Id { get; set; }

		[ProtoMember(8)]
		public PopupTabsPlacement TabsPlacement { get; set; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		[ProtoAfterDeserialization]
		public void OnDeserialized()
		{
			// A true flag overrides any TabsPlacement read from tag 8 with LeftTop and is then
			// cleared, so it is written back as false and the migration runs only once.
			if (IsVertical)
			{
				IsVertical = false;
				TabsPlacement = PopupTabsPlacement.LeftTop;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatPage GetFirstTab()
        {
            // Returns null when there are no pages.
            return StatPages.FirstOrDefault();
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatPage GetStatPage(string pageName, string innerPageName)
        {
            // Without an inner name this is the plain title lookup. Otherwise the named page must
            // hold at most one child popup, since SingleOrDefault throws on two or more. A missing
            // page or child popup gives null.
            if (innerPageName == null)
                return GetStatPage(pageName);

            var popup = GetStatPage(pageName)?.GetChildPopups().SingleOrDefault();
            return popup?.StatPages.FirstOrDefault(x => x.Title == innerPageName);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatPage GetStatPage(string pageName)
		{
			// Titles are matched with ordinal string equality, and the first page wins when titles
			// repeat.
			return StatPages.FirstOrDefault(x => x.Title == pageName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatPage GetStatPageOrThrow(string pageName)
		{
			StatPage statPage = GetStatPage(pageName);
			if (statPage == null)
				throw new InvalidOperationException($"StatPage \"{pageName}\" not found in popup \"{this}\"");
            
			return statPage;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<StatPageItem> GetAllStatPageItems()
		{
            return StatPages.SelectMany(x => x.GetAllStatPageItems());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<StatsTableCell> GetAllCells()
		{
		    return GetAllStatsTables()
                .SelectMany(x => x.Cells);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<StatsTable> GetAllStatsTables()
		{
            // Distinct drops a table that is reached from more than one page, using StatsTable's
            // default equality.
            return StatPages
                .SelectMany(x => x.GetAllStatsTables())
                .Distinct();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<NotesContainer> GetAllNotesContainers()
		{
			return StatPages.SelectMany(x => x.GetAllNotesContainers());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<NotesContainer> GetAllNotesContainersDistinct()
		{
			// Unlike GetAllNotesContainers, this deduplicates by container Id rather than by
			// instance.
			return StatPages
				.SelectMany(x => x.GetAllNotesContainers())
			    .Distinct(new ComparerLamda<NotesContainer>(notesContainer => notesContainer.Id));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<int> GetFiltersToImportDistinct(HashSet<int> importedItemsIds)
		{
			// Distinct only removes ids repeated within this one enumeration.
			return GetFiltersToImport(importedItemsIds).Distinct();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemsIds)
		{
            // Nothing runs until the result is enumerated. Each page's id goes into the shared set
            // before its items are walked, and the items receive that same set, so a page met
            // again through them is skipped. Enumerating twice with the same set yields nothing
            // the second time.
            var statPages = StatPages.Where(x => !importedItemsIds.Contains(x.Id));

            foreach (var statPage in statPages) {
                importedItemsIds.Add(statPage.Id);

                foreach (var id in statPage.GetAllStatPageItems().SelectMany(x => x.GetFiltersToImport(importedItemsIds)))
                    yield return id;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<int> GetDisplayFiltersIds()
        {
            return
                from statPageItem in GetAllStatPageItems()
                from id in statPageItem.GetDisplayFiltersIds()
                select id;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Filter> GetAllFiltersWithDependancies(HashSet<int> importedItemsIds)
        {
            // Dependency ids are gathered while the direct filters are yielded. The dependency
            // filters are fetched only after all direct ones, so a filter can come out twice when
            // it is both direct and a dependency.
            IEnumerable<int> groupIds = new List<int>();

            // Direct filters are those to import plus the display filters; ids with no entity are
            // dropped.
            var entities = this.GetFiltersToImport(importedItemsIds)
                .Union(this.GetDisplayFiltersIds())
                .Distinct()
                .Select(x => x.GetEntity<Filter>())
                .NotNull();
            foreach (var entity in entities)
            {
                groupIds = groupIds.Union(entity.GetDependancyFilterIds());
                yield return entity;
            }

            foreach (var filter in MultyEntityExtensions.GetEntities<Filter>(groupIds.Distinct()))
                yield return filter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Filter> GetFiltersToImportWithDependancies(HashSet<int> importedItemsIds)
        {
            var groupIds = new List<int>();

            // Same two-stage order as above, but the display filters are left out.
            var entities = this.GetFiltersToImport(importedItemsIds)
                .Distinct()
                .Select(x => x.GetEntity<Filter>())
                .NotNull();
            foreach(var entity in entities)
            {
                groupIds.AddRange(entity.GetDependancyFilterIds());
                yield return entity;
            }

            foreach (var filter in MultyEntityExtensions.GetEntities<Filter>(groupIds.Distinct()))
                yield return filter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Int32> GetAllExpressionStatsIds()
        {
            // Only cells that report a valid expression stat are kept, so reading the nullable
            // id's Value here relies on that check.
            return GetAllCells().Where(x => x.ContainsValidExpressionStat).Select(x => x.ContentExpressionStatId.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Int32> GetAllFilterGroupIds()
        {
            // A fresh empty set means no page counts as already imported. Each filter contributes
            // both its group ids and its board group ids.
            return GetFiltersToImport(new HashSet<int>()).Distinct().Select(x => x.GetEntity<Filter>()).NotNull().
                SelectMany(x => x.GroupsIds.Union(x.BoardGroupsIds)).Distinct();

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Int32> GetAllFontTemplatesIds()
        {
            // A missing options object or template id becomes 0 and is then filtered out, so 0
            // means no template. Repeated ids are kept.
            return GetAllCells().Select(x => x.Content).NotNull().OfType<IHasTemplatableFontOptions>().Select(x => x.TemplatableFontOptions?.TemplateId ?? 0).NotEqual(0);
        }

        /// <summary>
        /// Same 0-as-absent pattern as the font templates, applied to cell backgrounds.
        /// </summary>
        public IEnumerable<Int32> GetAllBackgroundTemplatesIds => GetAllCells().Select(x => x.Background?.TemplateId ?? 0).NotEqual(0);

        public IEnumerable<Int32> GetAllBorderTemplatesIds => GetAllCells().Select(x => x.Border?.TemplateId ?? 0).NotEqual(0);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<IFilterContainer> GetAllFilterContainers()
        {
            return StatPages.SelectMany(x => x.GetAllFilterContainers());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public void InsertAfter(string tabName, StatPage page)
		{
			if (tabName == null) throw new ArgumentNullException("tabName");
			if (page == null) throw new ArgumentNullException("page");

			// The page goes right after the named tab. For example, pages [A, B, C] with
			// InsertAfter("B", X) become [A, B, X, C]. An unknown tab name throws before anything
			// is inserted.
			StatPages.Insert(StatPages.IndexOf(GetStatPageOrThrow(tabName)) + 1, page);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Popup Clone()
        {
            // The copy is made by a protobuf round trip. Only the popup and its direct pages then
            // get new ids, whereas RenewIds hands each page to its own RenewIds.
            var popup = this.CloneByProto();
            popup.Id = IdHelper.GenerateUniqueId();
            foreach (var statPage in popup.StatPages)
                statPage.Id = IdHelper.GenerateUniqueId();

            return popup;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RenewIds()
        {
            Id = IdHelper.GenerateUniqueId();
            StatPages.ForEach(x => x.RenewIds());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Used in GetStatPageOrThrow's error message.
            return $"Popup [{Id}]";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<RequiredStats> GetRequiredStatsToImport()
        {
            return StatPages.SelectMany(p => p.GetRequiredStatsToImport());
        }
    }
}
