/*
 * Places a badge in a table cell, with protobuf-serialised alignment and an optional popup link
 * (an id plus a flag). It reports the badge expression's filter ids so they can be imported with
 * it.
 */
using System.Collections.Generic;
using ZenreVex.Model.Interfaces;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Config;
using Common;
using System.Windows;

namespace ZenreVex.Model
{
    [ProtoContract]
    public partial class BadgeCellContent : ProtoObject, IHasFiltersToImport, IAlignable, IPopupAssignable
    {
        [ProtoMember(1)]
        public Badge Badge;

        private HorizontalAlignment _horizontalAlignment;

        /// <summary>
        /// With IsRequired, protobuf-net writes the alignment even when it equals the enum default,
        /// so a stored zero value is not lost.
        /// </summary>
        [ProtoMember(2,IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment { get => _horizontalAlignment; set => _horizontalAlignment = value; }

        private VerticalAlignment _verticalAlignment;
        /// <summary>
        /// Required for the same reason as the horizontal alignment: the default value is still
        /// written.
        /// </summary>
        [ProtoMember(3,IsRequired = true)]
        public VerticalAlignment VerticalAlignment { get => _verticalAlignment; set => _verticalAlignment = value; }

        private int _assignedPopupId;
        /// <summary>
        /// The id is serialised separately from IsPopupAssigned, so an id can be stored while the
        /// flag is false.
        /// </summary>
        [ProtoMember(4)]
        public int AssignedPopupId { get => _assignedPopupId; set => _assignedPopupId = value; }

        private bool _isPopupAssigned;
        [ProtoMember(5)]
        public bool IsPopupAssigned
        {
            get => _isPopupAssigned;
            set => _isPopupAssigned = value;
        }

        /// <summary>
        /// The imported-ids argument is ignored. Badge and its StatisticalExpression must both be
        /// non-null, or dereferencing them throws.
        /// </summary>
        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
        {
            return Badge.StatisticalExpression.FiltersIds;
        }
    }
}
