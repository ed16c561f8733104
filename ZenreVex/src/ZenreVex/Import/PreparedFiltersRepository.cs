/*
 * Caches, per game type, the filters and filter groups to import and a filters graph built from
 * those filters. Filter and group ids come from the game type's HUD and popup profiles, and locked
 * filters are dropped unless their pack is among the license's active packs.
 * GetFiltersGraphToImport starts from the same id query as GetFiltersToImport and adds the
 * required-stats filters of both popups. Each cache is a list, searched linearly by game type and
 * filled on first request under its own lock. Proxy entries keep their profile ids so that a
 * profile update evicts only matching entries, while a single filter change clears just the graph
 * cache.
 */
using ClientServerCommon;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex.Import
{
	public partial class PreparedFiltersRepository
	{
		/// <summary>
		/// Graph cache entry, at most one per game type while the lock is held.
		/// </summary>
		private class FiltersGraphForGameType
		{
			public GameType GameType;

			public FiltersGraph FiltersGraph;
		}

		/// <summary>
		/// Filter proxy cache entry; PopupId and HudId record the profiles the crosses were drawn
		/// from, so updating either profile can evict it.
		/// </summary>
		private class FilterCrossesForGameType
		{
			public GameType GameType;

			public List<ObjectReference<FilterCheckProxy>> Crosses;

			public int PopupId;

			public int HudId;
		}

		/// <summary>
		/// Filter group counterpart of FilterCrossesForGameType, evicted by the same profile ids.
		/// </summary>
		private class FilterGroupCrossesForGameType
		{
			public GameType GameType;

			public List<ObjectReference<FilterGroupProxy>> Crosses;

			public int PopupId;

			public int HudId;
		}

		private readonly IProfileForGametypeProvider _profileForGametypeProvider;

		private readonly FilterCheckProxyProvider _filterCheckProxyProvider;

		private readonly FilterGroupProxyProvider _filterGroupCrossProvider;

		private readonly List<FilterCrossesForGameType> _filterCrossForGameTypeCache;

		private readonly List<FilterGroupCrossesForGameType> _filterGroupCrossForGameTypeCache;

		private readonly List<FiltersGraphForGameType> _filtersGraphForGameTypeCache;

		/// <summary>
		/// Guards only _filtersGraphForGameTypeCache; the two proxy caches are locked on the list
		/// objects themselves.
		/// </summary>
		private readonly object _lokObject;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FiltersGraph GetFiltersGraphToImport(GameType gameType)
		{
			lock (_lokObject)
			{
				FiltersGraphForGameType cacheRec = _filtersGraphForGameTypeCache.FirstOrDefault((FiltersGraphForGameType x) => x.GameType.Equals(gameType));
				// On a miss the graph is built while the lock is held, so concurrent callers for
				// any game type wait for the build.
				if (cacheRec == null)
				{
					LogSessions.Import.LogMessage("Building filters graph...");
					Stopwatch stopwatch = Stopwatch.StartNew();
					// Uses the private id overload rather than the proxy cache, so the graph is
					// independent of the cross caches; NotNull drops ids that resolve to no
					// filter.
					var source = GetFiltersToImport(gameType, out HudProfile hudProfile, out PopupProfile popupProfile).Distinct().Select((int x) => x.GetFilter()).NotNull();
					List<Filter> filters = source.ToList();
					// Required-stats filters are appended after Distinct, so they are not
					// deduplicated against the profile filters.
					filters.AddRange(GetRequiredStatsFilters(hudProfile.Popup, popupProfile.Popup));
					List<FiltersGraphForGameType> filtersGraphForGameTypeCache = _filtersGraphForGameTypeCache;
					FiltersGraphForGameType filtersGraphForGameType2 = new FiltersGraphForGameType
					{
						GameType = gameType,
						FiltersGraph = new FiltersGraphBuilder(filters).BuildGraph()
					};
					cacheRec = filtersGraphForGameType2;
					filtersGraphForGameTypeCache.Add(filtersGraphForGameType2);
					stopwatch.Stop();
					LogSessions.Import.LogMessage($"Building filters graph completed for {stopwatch.Elapsed}");
				}
				return cacheRec.FiltersGraph;
			}
		}

		/// <summary>The filters of the stats that the popups' cells read by RequiredStats (GameTypeStatData.GetRequiredStatData), each under its stat's id.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static IEnumerable<Filter> GetRequiredStatsFilters(params Popup[] popups)
		{
			// Distinct removes a stat required by both popups; each stat is built, compiled, and
			// its filter's Id set to the stat's numeric value. The sequence is lazy, so this work
			// runs when AddRange consumes it.
			return popups.SelectMany(x => x.GetRequiredStatsToImport()).Distinct().Select(x => RequiredStatsBuilder.Build(x).Compile().Do(f => f.Id = (int)x));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<FilterCheckProxy> GetFiltersToImport(GameType gameType)
		{
			// Lookup and insertion happen under one lock, so two callers cannot both add an entry
			// for the same game type.
			lock (_filterCrossForGameTypeCache)
			{
				var crosses = _filterCrossForGameTypeCache.Where((FilterCrossesForGameType x) => x.GameType.Equals(gameType)).Select((FilterCrossesForGameType x) => x.Crosses).FirstOrDefault();
				if (crosses != null)
				{
					// The returned sequence is lazy: each reference's Value is read only when the
					// caller enumerates, after the lock is released.
					return crosses.Select((ObjectReference<FilterCheckProxy> x) => x.Value);
				}
				FilterCrossesForGameType filterCrossesForGameType2 = GetFilterCrossesForGameType(gameType);
				_filterCrossForGameTypeCache.Add(filterCrossesForGameType2);
				return filterCrossesForGameType2.Crosses.Select((ObjectReference<FilterCheckProxy> x) => x.Value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<FilterGroupProxy> GetFilterGroupsToImport(GameType gameType)
		{
			lock (_filterGroupCrossForGameTypeCache)
			{
				var crosses = _filterGroupCrossForGameTypeCache.Where((FilterGroupCrossesForGameType x) => x.GameType.Equals(gameType)).Select((FilterGroupCrossesForGameType x) => x.Crosses).FirstOrDefault();
				if (crosses != null)
				{
					return crosses.Select((ObjectReference<FilterGroupProxy> x) => x.Value);
				}
				FilterGroupCrossesForGameType filterGroupCrossesForGameType2 = GetFilterGroupCrossForGameType(gameType);
				_filterGroupCrossForGameTypeCache.Add(filterGroupCrossesForGameType2);
				return filterGroupCrossesForGameType2.Crosses.Select((ObjectReference<FilterGroupProxy> x) => x.Value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private FilterCrossesForGameType GetFilterCrossesForGameType(GameType gameType)
		{
			// The profiles come back through the out parameters so the entry can store their ids
			// for eviction.
			var source = GetFiltersToImport(gameType, out HudProfile hudProfile, out PopupProfile popupProfile);
			return new FilterCrossesForGameType
			{
				GameType = gameType,
				Crosses = source.Select(_filterCheckProxyProvider.GetProxyReference).Where((ObjectReference<FilterCheckProxy> x) => x?.Value != null)
					.ToList(),
				PopupId = popupProfile.Id,
				HudId = hudProfile.Id
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IEnumerable<int> GetFiltersToImport(GameType gameType, out HudProfile hudProfile, out PopupProfile popupProfile)
		{
			// With no license answer or no active packs the set is empty, so every locked filter
			// is excluded.
			PurchasedPacksInfo purchasedPacksInfo = LicenseProvider.LicenseInfoAnswer?.PurchasedPacksInfo(LicenseProvider.Decryptor);
			HashSet<string> purchasedPacks = purchasedPacksInfo?.GetActivePacksIds()?.ToHashSet() ?? new HashSet<string>();
			HashSet<int> filters = new HashSet<int>();
			hudProfile = _profileForGametypeProvider.GetHudProfile(gameType);
			popupProfile = _profileForGametypeProvider.GetPopupProfile(gameType);
			// Both profiles' popups are read now, but the filtering is deferred until enumeration.
			// Ids that are not valid Filter entity ids are removed before GetFilter is called. A
			// locked filter is kept only when its PackId is in purchasedPacks.
			return from x in hudProfile.Popup.GetFiltersToImportWithDependancies(filters).Select((Filter x) => x.Id).Union(popupProfile.Popup.GetFiltersToImportWithDependancies(filters).Select((Filter x) => x.Id)).Distinct()
				where x.IsValidEntityId<Filter>()
				select x into r
				where !r.GetFilter().IsLocked || purchasedPacks.Contains(r.GetFilter().PackId)
				select r;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private FilterGroupCrossesForGameType GetFilterGroupCrossForGameType(GameType gameType)
		{
			PurchasedPacksInfo purchasedPacksInfo = LicenseProvider.LicenseInfoAnswer?.PurchasedPacksInfo(LicenseProvider.Decryptor);
			HashSet<string> purchasedPacks = purchasedPacksInfo?.GetActivePacksIds()?.ToHashSet() ?? new HashSet<string>();
			HudProfile hudProfile = _profileForGametypeProvider.GetHudProfile(gameType);
			PopupProfile popupProfile = _profileForGametypeProvider.GetPopupProfile(gameType);
			// Group ids are the union of the postflop diagram's active groups, all board groups
			// and the groups of both popups. A group survives only if it exists, its filter
			// exists, and that filter is unlocked or its pack is active.
			IEnumerable<int> source = ConfigPostflopDiagram.I.GetAllActiveGroups().Union(ConfigBoardGroups.I.GetAllBoardGroupsIds()).Union(hudProfile.Popup.GetAllFilterGroupIds())
				.Union(popupProfile.Popup.GetAllFilterGroupIds())
				.Distinct()
				.Where(delegate(int x)
				{
					FilterGroup entity2 = x.GetEntity<FilterGroup>();
					if (entity2 == null)
					{
						return false;
					}
					Filter filter = entity2.FilterId.GetFilter();
					return (filter != null) ? (!filter.IsLocked || purchasedPacks.Contains(filter.PackId)) : false;
				});
			return new FilterGroupCrossesForGameType
			{
				GameType = gameType,
				Crosses = source.Select(_filterGroupCrossProvider.GetProxyReference).Where((ObjectReference<FilterGroupProxy> x) => x.Value != null).ToList(),
				PopupId = popupProfile.Id,
				HudId = hudProfile.Id
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveAfterUpdateHudProfile(HudProfile profile)
		{
			// Evicts by HUD id across all game types, so each game type using this profile
			// rebuilds its crosses on next request; the graph cache is left as is.
			lock (_filterCrossForGameTypeCache)
			{
				_filterCrossForGameTypeCache.RemoveAll((FilterCrossesForGameType x) => x.HudId == profile.Id);
			}
			lock (_filterGroupCrossForGameTypeCache)
			{
				_filterGroupCrossForGameTypeCache.RemoveAll((FilterGroupCrossesForGameType x) => x.HudId == profile.Id);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveAfterUpdatePopupProfile(PopupProfile profile)
		{
			// Same eviction as for HUD profiles, matched on the popup profile id.
			lock (_filterCrossForGameTypeCache)
			{
				_filterCrossForGameTypeCache.RemoveAll((FilterCrossesForGameType x) => x.PopupId == profile.Id);
			}
			lock (_filterGroupCrossForGameTypeCache)
			{
				_filterGroupCrossForGameTypeCache.RemoveAll((FilterGroupCrossesForGameType x) => x.PopupId == profile.Id);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Clear()
		{
			// Each cache is cleared under its own lock in turn, so a reader may briefly see one
			// cache cleared and another not yet cleared.
			lock (_filterCrossForGameTypeCache)
			{
				_filterCrossForGameTypeCache.Clear();
			}
			lock (_filterGroupCrossForGameTypeCache)
			{
				_filterGroupCrossForGameTypeCache.Clear();
			}
			lock (_lokObject)
			{
				_filtersGraphForGameTypeCache.Clear();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveOnFiltersChanged(ConfigGameTypes gameTypes)
		{
			// A game types configuration change drops all three caches.
			Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveOnFilterChanged(Filter filter)
		{
			// Only the graph cache is cleared here; cached filter and group proxies stay until a
			// profile change or Clear.
			lock (_lokObject)
			{
				_filtersGraphForGameTypeCache.Clear();
			}
		}
	}
}
