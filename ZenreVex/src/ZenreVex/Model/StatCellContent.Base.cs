using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ProtoBuf;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using NCalc;
using Npgsql;
using System.Runtime.CompilerServices;
using System.Windows.Media.Animation;

namespace ZenreVex.Model
{
    [ProtoContract]
    [ProtoInclude(100, typeof(StatCellContent<Filter>))]
    [ProtoInclude(101, typeof(StatCellContent<ExpressionStat>))]
    [ProtoInclude(102, typeof(BlindsVsStealCellContent))]
    public partial class StatCellContent : ProtoObject, IHasFontOptions, IPopupAssignable, IHasFiltersToImport, IHasTemplatableFontOptions, IAlignable, IHasIsDefault
    {
        /// <summary>
        /// Zero is the empty value that IsDefault checks for.
        /// </summary>
        [ProtoMember(1)]
        public int EntityId { get; set; }

        [ProtoMember(2)]
        public List<ColorRange> ColorRanges { get; set; }

        /// <summary>
        /// Any positive id is reported by GetFiltersToImport, whether or not it has been imported
        /// already.
        /// </summary>
        [ProtoMember(3)]
        public int ColorRangesDependancyId { get; set; }

        [ProtoMember(4)]
        public bool DoNotShowVsHeroStatInScopes { get; set; }

        [ProtoMember(5)]
        public bool DoNotSubstituteByVsHeroStat { get; set; }

        [ProtoMember(6)]
        public Templatable<FontOptions> TemplatableFontOptions { get; set; }

        /// <summary>
        /// IsRequired makes protobuf-net write the value even when it is the enum's zero member.
        /// </summary>
        [ProtoMember(7, IsRequired = true)]
        public System.Windows.HorizontalAlignment HorizontalAlignment { get; set; }

        /// <summary>
        /// Written even at the enum's zero member, as HorizontalAlignment is.
        /// </summary>
        [ProtoMember(8, IsRequired = true)]
        public System.Windows.VerticalAlignment VerticalAlignment { get; set; }

        [ProtoMember(9)]
        public int AssignedPopupId { get; set; }

        [ProtoMember(10)]
        public bool IsPopupAssigned { get; set; }

        /// <summary>
        /// Reads null while no TemplatableFontOptions exists. Setting creates one and stores the
        /// value as its custom value.
        /// </summary>
        public FontOptions FontOptions
        {
            get => TemplatableFontOptions?.Value;
            set
            {
                if (TemplatableFontOptions == null)
                {
                    TemplatableFontOptions = new Templatable<FontOptions>();
                }

                TemplatableFontOptions.SetCustomValue(value);
            }
        }

        /// <summary>
        /// This is an iterator, so nothing runs until it is enumerated. The popup branch is skipped
        /// for a popup already in importedItemsIds, so that popup is not walked again.
        /// </summary>
        public virtual IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemsIds)
        {
            if (ColorRangesDependancyId > 0)
            {
                yield return ColorRangesDependancyId;
            }

            if (IsPopupAssigned && AssignedPopupId != 0 && !importedItemsIds.Contains(AssignedPopupId))
            {
                foreach (var importedFilterId in
                    FiltersToImportHelper.GetFiltersToImportFromAssignedPopup(AssignedPopupId, importedItemsIds))
                {
                    yield return importedFilterId;
                }
            }
        }

        /// <summary>
        /// Sets the options on this instance and returns it for chaining. No copy is made.
        /// </summary>
        public StatCellContent WithFontOptions(Templatable<FontOptions> templatableFontOptions)
        {
            TemplatableFontOptions = templatableFontOptions;

            return this;
        }

        /// <summary>
        /// Changes this instance and returns it, so calls can be chained after construction.
        /// </summary>
        public StatCellContent Aligned(System.Windows.HorizontalAlignment horizontal,
            System.Windows.VerticalAlignment vertical)
        {
            HorizontalAlignment = horizontal;
            VerticalAlignment = vertical;

            return this;
        }

        /// <summary>
        /// Only the entity id counts. Colors, fonts and popup settings do not make a content
        /// non-default.
        /// </summary>
        public virtual bool IsDefault()
        {
            return EntityId == 0;
        }
    }

    [ProtoContract]
    public class FilterContainer
    {
        [ProtoMember(1)]
        public int FilterId;
    }

    [ProtoContract]
    public class HandsContainer : ProtoObject, IFilterContainer, Interfaces.IHasFiltersToImport
    {
        public HandsContainer()
        {
        }

        [ProtoMember(1)]
        public int FilterId { get; set; }

        /// <summary>
        /// Yields FilterId whatever the set holds, even when it is zero.
        /// </summary>
        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
        {
            yield return FilterId;
        }
    }

    [ProtoContract]
    public class PreflopDiagramOptions : ProtoObject, IFilterContainer, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public int SizeId;

        [ProtoMember(2)]
        public int FilterId { get; set; }

        public PreflopDiagramOptions()
        {
        }

        /// <summary>
        /// Yields FilterId whatever the set holds, even when it is zero.
        /// </summary>
        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
        {
            yield return FilterId;
        }
    }

    /// <summary>
    /// This is not a proto contract. Sizes are ordered by Edge only.
    /// </summary>
    public class PreflopDiagramSize : IComparable<PreflopDiagramSize>
    {
        public int Id;
        public double Edge;
        public bool MarginBetwwenCells = true;
        public bool ShowGridLines;
        public bool ShowCardMarkers;
        public bool ShowCellAbbreviations;
        public double CellAbbrFontSize;
        public FontWeight AbbreviationFontWeight;
        public double HandsCountFontSizeNormal;
        public double HandsCountFontSizeReduced;
        public bool ShowHandsCounts;
        public double CornerRadius;

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. The return value has these meanings: Value Meaning Less than zero This instance precedes <paramref name="other"/> in the sort order.  Zero This instance occurs in the same position in the sort order as <paramref name="other"/>. Greater than zero This instance follows <paramref name="other"/> in the sort order. 
        /// </returns>
        /// <param name="other">An object to compare with this instance. </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(PreflopDiagramSize other)
        {
            // Sizes with an equal Edge compare as equal, whatever their other settings.
            return Edge.CompareTo(other.Edge);
        }
    }

    [ProtoContract]
    public class StatsTableCellOptions
    {
        [ProtoMember(1)]
        public int OnHoverContentId;

        [ProtoMember(2)]
        public List<ColorRange> ColorRanges;

        [ProtoMember(3)]
        public int StatDependancyId;
    }
}
