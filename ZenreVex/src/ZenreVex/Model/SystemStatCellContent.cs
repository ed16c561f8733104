/*
 * Base cell content for system stats in popup pages, serialized by protobuf-net with member tags 1
 * to 7, and with the stack-size subtype at tag 200. It holds color ranges, templatable font,
 * alignment and an assigned popup. It also lists the ids that must be imported together with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    [ProtoInclude(200, typeof(StacksizeCellContent))]
    public class SystemStatCellContent : ProtoObject, IPopupAssignable, IHasFontOptions, IHasTemplatableFontOptions
        , IAlignable, IHasIsDefault, IHasFiltersToImport
    {
        #region Properties

        [ProtoMember(1)] public List<ColorRange> ColorRanges { get; set; }
        [ProtoMember(2)] public int ColorRangesDependancyId { get; set; }

        [ProtoMember(3)]
        public Templatable<FontOptions> TemplatableFontOptions { get; set; }
        
        /// <summary>
        /// IsRequired makes protobuf-net write the alignment even when it has the enum's default
        /// value.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public VerticalAlignment VerticalAlignment { get; set; }
        
        [ProtoMember(6)]
        public int AssignedPopupId { get; set; }

        [ProtoMember(7)]
        public bool IsPopupAssigned { get; set; }


        public FontOptions FontOptions
        {
            get => TemplatableFontOptions?.Value;

            // The setter creates the Templatable on demand. SetCustomValue also clears any
            // template link.
            set => (TemplatableFontOptions ?? (TemplatableFontOptions = new Templatable<FontOptions>())).SetCustomValue(value);
        }

        #endregion

        #region Methods

        public virtual IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemsIds)
        {
            if (importedItemsIds == null) throw new ArgumentNullException(nameof(importedItemsIds));
            
            // A value of zero or less means there is no color range dependency.
            if (ColorRangesDependancyId > 0)
                yield return ColorRangesDependancyId;
                
            // A popup that is already imported is skipped. For example, AssignedPopupId 5 with
            // importedItemsIds {5} yields nothing more here.
            if (IsPopupAssigned && AssignedPopupId != 0 && !importedItemsIds.Contains(AssignedPopupId))
                foreach (int item in FiltersToImportHelper.GetFiltersToImportFromAssignedPopup(AssignedPopupId, importedItemsIds))
                    yield return item;
        }

        public virtual bool IsDefault()
        {
            // Always false, so these cells never count as default.
            return false;
        }

        #endregion
    }
}
