/*
 * A protobuf-serialized cell of a stats table holding its grid position and span, its styling
 * (background, border, padding, alignment, display options) and a polymorphic Content object. Most
 * members test which interfaces Content implements at runtime, then delegate to it or return a
 * neutral value. SetStat replaces Content but carries over the old content's font options and
 * alignment. Intersects tests grid overlap, with a direct range check when the probe is a single
 * cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using JetBrains.Annotations;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;


namespace ZenreVex.Model
{
	[ProtoContract]
	public partial class StatsTableCell : IHasIsDefault, IHasFiltersToImport, IHasDisplayFilters, IHasRequiredStatsToImport
	{
		[ProtoMember(1)]
		public int Row;
		[ProtoMember(2)]
		public int Column;
		[ProtoMember(3)]
		public int RowSpan;
		[ProtoMember(4)]
		public int ColumnSpan;
		[ProtoMember(5)]
		public Templatable<CellBackground> Background;
		[ProtoMember(6)]
		public SerializableThickness BorderThickness;
		[ProtoMember(8)]
		public ProtoObject Content;
		[ProtoMember(11)]
		public Templatable<BorderOptions> Border;
		[ProtoMember(13)]
		public DisplayOptions DisplayOptions;
		[ProtoMember(14)]
		public SerializableThickness Padding;
		[ProtoMember(15)]
		public HorizontalAlignment HorizontalAlignment;
		[ProtoMember(16)]
		public VerticalAlignment VerticalAlignment;
		[ProtoMember(17)]
		public bool IsDisplayOptionsHidden;
		[ProtoMember(18)]
		public bool ShowOnlyOnHero;


		/// <summary>
		/// One shared instance with every field at its type default: null references, zero numbers
		/// and false flags.
		/// </summary>
		public static StatsTableCell Default = new StatsTableCell();

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatsTableCell SetFilter(int filterId)
		{
			// Same as SetStat with Filter as the entity type.
			return SetStat<Filter>(filterId);
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatsTableCell SetStat<T>(int statId) where T : MultiEntity
		{
			// The old content is kept so its alignment can be copied after Content is replaced.
			var oldContent = Content;
			// Font options are read before Content is replaced; if the old content has no
			// templatable font options, null is passed.
			var content = new StatCellContent<T>(statId).WithFontOptions(
				(Content as IHasTemplatableFontOptions)?.TemplatableFontOptions);

			// Alignment is copied only from IAlignable content; otherwise the new content keeps
			// its own alignment.
			if (oldContent is IAlignable)
			{
				content.Aligned(((IAlignable)oldContent).HorizontalAlignment, ((IAlignable)oldContent).VerticalAlignment);
			}

			Content = content;

			// Returns this so calls can be chained.
			return this;
		}


		public TextCellContent TextContent
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => Content as TextCellContent;
		}


		public bool IsTextual
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => Content is TextCellContent;
		}


		public int AssignedPopupId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Zero means no popup, both for content that cannot take a popup and for content
				// with none assigned.
				if (!(Content is IPopupAssignable assignable) || !assignable.IsPopupAssigned)
				{
					return 0;
				}

				return assignable.AssignedPopupId;
			}
		}


		public int? ContentFilterId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				switch (Content)
				{
					// Checked first, so content implementing both interfaces reports FilterId.
					case IFilterContainer filterContainer:
						return filterContainer.FilterId;
					case IMultiEntityContainer<Filter> multiEntityFilterContainer:
						return multiEntityFilterContainer.EntityId;
					default:
						return null;
				}
			}
		}


		public int? ContentExpressionStatId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => (Content as IMultiEntityContainer<ExpressionStat>)?.EntityId;
		}


		public bool ContainsValidFilter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// A null id compares unequal to true, so a cell without filter content yields
				// false.
				return ContentFilterId?.IsValidEntityId<Filter>() == true;
			}
		}

		public bool ContainsValidExpressionStat
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ContentExpressionStatId?.IsValidEntityId<ExpressionStat>() == true;
			}
		}


		public bool ShouldBeShownIfStatisticsProhibited
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return Content is IShoudBeShownIfStatisticsProhibited; }
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool RequiresBorder()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsDefault()
		{
			// Position, span, padding, alignment and display options are ignored. A cell counts as
			// default when it has no background, either zero-like thickness or no border, and
			// content that is absent or itself default.
			return
				Background == null &&
				(BorderThickness.IsDefault() || Border == null) &&
				(Content == null || (Content is IHasIsDefault && ((IHasIsDefault) Content).IsDefault()));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsContentDefault()
		{
			var content = Content;
			// The same content test that IsDefault applies.
			return content == null || content is IHasIsDefault && ((IHasIsDefault)content).IsDefault();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DisplayOptions GetOrCreateDisplayOptions()
		{
			// Created on first use; later calls return the same instance.
			if (DisplayOptions == null)
			{
				DisplayOptions = new DisplayOptions();
			}

			return DisplayOptions;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			// Column comes before row, e.g. "2,0,1,1,…" for column 2, row 0, a single-cell span.
			return $"{Column},{Row},{ColumnSpan},{RowSpan},{Content}";
		}



		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<int> GetDisplayFiltersIds()
		{
			if (DisplayOptions != null)
			{
				foreach (var displayFilterId in DisplayOptions.GetDisplayFiltersIds())
				{
					yield return displayFilterId;
				}
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
		{
			// Display-option filters are yielded before the content's own, and duplicates between
			// the two are not removed here.
			if (DisplayOptions != null)
			{
				foreach (var filterId in DisplayOptions.GetFiltersToImport(importedItemdsIds))
				{
					yield return filterId;
				}
			}

			if (Content is IHasFiltersToImport)
			{
				foreach (var filterId in ((IHasFiltersToImport)Content).GetFiltersToImport(importedItemdsIds))
				{
					yield return filterId;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Intersects(StatsTableCell cell)
		{
			return Intersects(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Intersects(int column, int row, int columnSpan = 1, int rowSpan = 1)
		{
			// For a single cell this is an inclusive range check. With Column 2 and ColumnSpan 3,
			// columns 2 to 4 match and column 5 returns false; rows are tested the same way.
			if (columnSpan == 1 && rowSpan == 1)
			{
				if (Column > column || column > Column + ColumnSpan - 1)
					return false;

				if (Row > row)
					return false;

				return row <= Row + RowSpan - 1;
			}

			// Larger probes build rectangles from the grid coordinates and defer to OverlayedBy.
			return new Rect(column, row, columnSpan, rowSpan).OverlayedBy(new Rect(Column, Row, ColumnSpan, RowSpan));
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetFontOptionsTemplate([NotNull] Template<FontOptions> template)
		{
			if (template == null)
				throw new ArgumentNullException("template");

			// Only the template id is stored. Content without templatable font options is left
			// unchanged.
			if (Content is IHasTemplatableFontOptions)
			{
				((IHasTemplatableFontOptions)Content).TemplatableFontOptions = new Templatable<FontOptions>(template.Id);
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetBackgroundTemplate([NotNull] Template<CellBackground> template)
		{
			if (template == null)
				throw new ArgumentNullException("template");

			// Replaces any existing background with a reference to the template.
			Background = new Templatable<CellBackground>(template.Id);
		}

		public FontOptions FontOptions
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => (Content as IHasFontOptions)?.FontOptions;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<RequiredStats> GetRequiredStatsToImport()
		{
			if (Content is IHasRequiredStatsToImport)
			{
				return ((IHasRequiredStatsToImport)Content).GetRequiredStatsToImport();
			}

			// An empty sequence rather than null when Content has no required stats.
			return Enumerable.Empty<RequiredStats>();
		}
	}
}
