/*
 * Holds the display options for a postflop diagram cell and the id of the one filter it shows,
 * stored with protobuf-net. Default gives one shared instance that uses the field initializer
 * values. IsOptionsPersonal compares the options against those values. CopyOptionsFrom overwrites
 * the options from a ConfigPostflopDiagram and keeps the filter id.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The ProtoMember numbers identify the fields in stored data, so changing them stops existing
    /// data from reading back into the same fields.
    /// </summary>
    [ProtoContract]
    public class PostflopDiagramCellContent : ProtoObject, IHasFiltersToImport, IFilterContainer
    {
        /// <summary>
        /// Filter id for this diagram.
        /// </summary>
        [ProtoMember(1)]
        public int FilterId { get; set; }

        [ProtoMember(2)]
        public bool IsVertical = false;

        [ProtoMember(3)]
        public bool ShowPercents = false;

        [ProtoMember(4)]
        public bool ShowHandsCount = false;

        [ProtoMember(5)]
        public bool ShowWeakHandsPercent = true;

        [ProtoMember(6)]
        public bool IndicatorsHasEqualSizes = false;

        [ProtoMember(7)]
        public bool DivideValuesByWtsd = false;

        private static PostflopDiagramCellContent _default;
        /// <summary>
        /// The instance is created on first access and the same object is returned after that, so
        /// changing it changes the default for every caller.
        /// </summary>
        public static PostflopDiagramCellContent Default
        {
            get
            {
                return _default ?? (_default = new PostflopDiagramCellContent()
                {
                    ShowPercents = false,
                    ShowWeakHandsPercent = true
                });
            }
        }

        /// <summary>
        /// Returns true when any option differs from its initializer value; for example,
        /// ShowWeakHandsPercent set to false gives true.
        /// </summary>
        public bool IsOptionsPersonal()
        {
            return IsVertical || (ShowPercents || ShowHandsCount || 
                      !ShowWeakHandsPercent || IndicatorsHasEqualSizes || DivideValuesByWtsd);
        }

        /// <summary>
        /// Always yields exactly FilterId and does not read the set that is passed in.
        /// </summary>
        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
        {
            yield return FilterId;
        }

        /// <summary>
        /// FilterId is not copied; returning this lets the call be chained after construction.
        /// </summary>
        public PostflopDiagramCellContent CopyOptionsFrom(ConfigPostflopDiagram config)
        {
            IsVertical = config.IsVertical;

            ShowPercents = config.ShowPercents;
            ShowHandsCount = config.ShowHandsCount;
            ShowWeakHandsPercent = config.ShowWeakHandsPercent;

            IndicatorsHasEqualSizes = config.IndicatorsHasEqualSizes;
            DivideValuesByWtsd = config.DivideValuesByWtsd;

            return this;
        }
    }
}
