/*
 * Protobuf-mapped item on a statistics page that holds its page id, bounds, display options,
 * border and a content object. Most queries forward to Content only when it implements the
 * matching interface. An item with null or unsupported content therefore yields no import filters,
 * no required stats and false flags, while display filters still come from DisplayOptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	public partial class StatPageItem : ProtoObject, IHasFiltersToImport, IHasDisplayFilters, IHasRequiredStatsToImport
	{
		[ProtoMember(1)]
		public Guid IdInPage;
		[ProtoMember(2)]
		public Rect Bounds;
		[ProtoMember(3)]
		public DisplayOptions DisplayOptions;
		[ProtoMember(4)]
		public ProtoObject Content;
		[ProtoMember(5)]
		public BorderOptions Border;
		[ProtoMember(6)]
		public bool IsDisplayOptionsHidden;

		public int? ContentFilterId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// An IFilterContainer is checked first; otherwise the id is the EntityId of
				// content holding a Filter entity, and any other or null content gives null.
				var content = Content as IFilterContainer;

				return content != null
					? content.FilterId
					: (Content as IMultiEntityContainer<Filter>)?.EntityId;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DisplayOptions GetOrCreateDisplayOptions()
		{
			// Lazy creation: the new object is stored in the serialized field, so later calls
			// return the same instance and it is saved with the item.
			if (DisplayOptions == null)
			{
				DisplayOptions = new DisplayOptions();
			}

			return DisplayOptions;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemsIds)
		{
			if (Content is IHasFiltersToImport)
			{
				// As an iterator, this body runs only when the result is enumerated, and the id
				// set is passed through without a check here.
				foreach (var filterId in ((IHasFiltersToImport)Content).GetFiltersToImport(importedItemsIds))
				{
					yield return filterId;
				}
			}
		}

		/// <summary>
		/// Return filters that used for drawing this element
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<int> GetDisplayFiltersIds()
		{
			if (DisplayOptions != null)
			{
				// DisplayOptions ids are yielded before content ids, and duplicates across the two
				// are not removed.
				foreach (var filterId in DisplayOptions.GetDisplayFiltersIds())
				{
					yield return filterId;
				}
			}

			if (Content is IHasDisplayFilters)
			{
				foreach (var filter in ((IHasDisplayFilters)Content).GetDisplayFiltersIds())
				{
					yield return filter;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RenewId()
		{
			// Any existing id is replaced with a new random Guid.
			IdInPage = Guid.NewGuid();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<RequiredStats> GetRequiredStatsToImport()
		{
			if (Content is IHasRequiredStatsToImport)
			{
				return ((IHasRequiredStatsToImport)Content).GetRequiredStatsToImport();
			}
			return Enumerable.Empty<RequiredStats>();
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ShowOnHero()
		{
			// This is false for null content or any type other than StatsTable.
			return Content is StatsTable && ((StatsTable)Content).ShowOnHero;
		}

		public bool ShouldBeShownIfStatisticsProhibited
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Content is StatsTable && (Content as StatsTable).HasCellToShowIfStatisticsProhibited;
			}
		}
	}
}
