/*
 * Deletes filters, expression stats and font, background and border templates that nothing
 * references, and reports unused filter and expression-stat ids. Used ids come from the Popup of
 * each HUD profile and popup profile, plus expression stats and filter groups for filters. Every
 * entity in the matching repository that is not in that used set goes to RemoveEntities, which
 * asks the repository to remove and delete it and counts successes. Repositories come from
 * Workflow, so the workflow must hold each one before these methods run.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    public class UnusedEntitiesHelper
    {
        /// <summary>
        /// Counts only items for which RemoveAndDeleteObject returns true; with three items where
        /// one removal fails, the result is 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveEntities<T>(IEnumerable<T> itemsToRemove) where T : MultiEntity
        {
            Repository<T> repository = Workflow.Get<Repository<T>>();
            int removedCount = 0;

            foreach (T itemToRemove in itemsToRemove.NotNull())
            {
                if (repository.RemoveAndDeleteObject(itemToRemove))
                    removedCount++;
            }

            return removedCount;
        }

        /// <summary>
        /// Where is lazy, so the predicate runs during the removal loop, once per item.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveEntities<T>(IEnumerable<T> allItems, Func<T, bool> toRemove) where T : MultiEntity
        {
            return RemoveEntities(allItems.Where(toRemove));
        }

        /// <summary>
        /// Resolves the ids to entities with GetEntities and materialises them before they are
        /// compared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveUnusedEntities<T>(IEnumerable<int> usedItemsIds) where T : MultiEntity
        {
            return RemoveUnusedEntities(MultyEntityExtensions.GetEntities<T>(usedItemsIds).ToList());
        }

        /// <summary>
        /// ToList snapshots the repository first, so items are removed while enumerating a copy
        /// rather than the live ListObjects; membership uses List.Contains on the entity objects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveUnusedEntities<T>(List<T> usedItems) where T : MultiEntity
        {
            return RemoveEntities(Workflow.Get<Repository<T>>().ListObjects.ToList().Where(x => usedItems.Contains(x) == false));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveUnusedFilters()
        {
            return RemoveUnusedEntities<Filter>(GetUsedFilters().ToList());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveUnusedExpressionStats()
        {
            // Used stat ids are resolved one at a time with GetEntity, then passed to the
            // entity-list overload.
            return RemoveUnusedEntities<ExpressionStat>(GetUsedExpressionStats().Select(x => MultyEntityExtensions.GetEntity<ExpressionStat>(x)).ToList());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveUnusedFontTemplates()
        {
            // Passes ids, so the id-based overload resolves them to templates.
            return RemoveUnusedEntities<Template<FontOptions>>(GetUsedFontTemplates());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveUnusedBackgroundTemplates()
        {
            return RemoveUnusedEntities<Template<CellBackground>>(GetUsedBackgroundTemplates());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveUnusedBorderTemplates()
        {
            return RemoveUnusedEntities<Template<BorderOptions>>(GetUsedBorderTemplates());
        }

        /// <summary>
        /// Lists ids only and deletes nothing; the used set is materialised once, so the lazy Where
        /// does not rescan profiles for each filter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<int> GetUnsedFilters()
        {
            List<int> usedFilters = GetUsedFilters().ToList();
            return Workflow.Get<Repository<Filter>>().ListObjects.Select(x => x.Id).Where(x => usedFilters.Contains(x) == false);
        }

        /// <summary>
        /// usedStats stays a lazy query, so each Contains check enumerates GetUsedEntities again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<int> GetUnusedExpressionStats()
        {
            var usedStats = GetUsedExpressionStats();
            return Workflow.Get<Repository<ExpressionStat>>().ListObjects.Select(x => x.Id).Where(x => usedStats.Contains(x) == false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<int> GetUsedFilters()
        {
            // The same HashSet is handed to every GetFiltersToImport and
            // GetAllFiltersWithDependancies call; the query is lazy, so those calls run only when
            // the result is enumerated.
            HashSet<int> itemsIds = new HashSet<int>();
            // GetOrThrow makes a missing expression-stat repository throw, while the others use
            // Get; filter groups contribute their FilterId directly, and Union already drops
            // duplicates before Distinct.
            return Workflow.GetOrThrow<Repository<ExpressionStat>>().ListObjects.SelectMany(x => x.GetFiltersToImport(itemsIds))
                        .Union(Workflow.Get<Repository<HudProfile>>().ListObjects.SelectMany(x => x.Popup.GetAllFiltersWithDependancies(itemsIds).Select(y => y.Id)))
                        .Union(Workflow.Get<Repository<PopupProfile>>().ListObjects.SelectMany(x => x.Popup.GetAllFiltersWithDependancies(itemsIds).Select(y => y.Id)))
                        .Union(Workflow.Get<Repository<FilterGroup>>().ListObjects.Select(x => x.FilterId))
                        .Distinct();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<int> GetUsedExpressionStats()
        {
            return GetUsedEntities(x => x.GetAllExpressionStatsIds());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<int> GetUsedFontTemplates()
        {
            return GetUsedEntities(x => x.GetAllFontTemplatesIds());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<int> GetUsedBackgroundTemplates()
        {
            // GetAllBackgroundTemplatesIds is read as a property here, not called as a method.
            return GetUsedEntities(x => x.GetAllBackgroundTemplatesIds);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<int> GetUsedBorderTemplates()
        {
            return GetUsedEntities(x => x.GetAllBorderTemplatesIds);
        }

        /// <summary>
        /// Applies the selector to the Popup of every HUD profile and popup profile, merges the id
        /// sets with Union and Distinct, then passes the result through NotEqual(0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<int> GetUsedEntities(Func<Popup, IEnumerable<int>> getIds)
        {
            return Workflow.Get<Repository<HudProfile>>().ListObjects.SelectMany(x => getIds(x.Popup))
            .Union(Workflow.Get<Repository<PopupProfile>>().ListObjects.SelectMany(x => getIds(x.Popup))).Distinct().NotEqual(0);
        }
    }
}
