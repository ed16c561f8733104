/*
 * Holds a text cell's content: its text, font, color ranges, alignment and optional popup, stored
 * as numbered protobuf members, with two subclasses included by tag. The font lives in a
 * Templatable that FontOptions reads and sets. GetFiltersToImport lists the ids this cell depends
 * on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model {
    [ProtoContract]
    [ProtoInclude(100, typeof(NicknameCellContent))]
    [ProtoInclude(101, typeof(CashWinRateCellContent))]
    public partial class TextCellContent : ProtoObject, IHasFontOptions, IHasTemplatableFontOptions, IPopupAssignable, IAlignable, IHasFiltersToImport, global::Common.IHasIsDefault {
        [ProtoMember(1)]
        public string Text { get; set; }

        [ProtoMember(2)]
        public Templatable<FontOptions> TemplatableFontOptions { get; set; }

        [ProtoMember(3)]
        public List<ColorRange> ColorRanges { get; set; }

        [ProtoMember(4)]
        public int ColorRangesDependancyId { get; set; }

        /// <summary>
        /// IsRequired makes protobuf write the alignment even when it equals the enum's default
        /// value.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [ProtoMember(6, IsRequired = true)]
        public VerticalAlignment VerticalAlignment { get; set; }

        [ProtoMember(7)]
        public int AssignedPopupId { get; set; }
        
        [ProtoMember(8)]
        public bool IsPopupAssigned { get; set; }

        [CompareIgnore]
        public FontOptions FontOptions {
            get { return TemplatableFontOptions?.Value; }
            set {
                // Setting a font when no template wrapper exists creates one first, so the setter
                // does not fail on null.
                if (TemplatableFontOptions == null) {
                    TemplatableFontOptions = new Templatable<FontOptions>();
                }

                TemplatableFontOptions.SetCustomValue(value);
            }
        }

        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds) {
            // A dependency id of 0 or less means no color-range dependency is set.
            if (ColorRangesDependancyId > 0) {
                yield return ColorRangesDependancyId;
            }

            if (IsPopupAssigned && AssignedPopupId != 0) {
                // Popups already in importedItemdsIds are not walked again.
                if (!importedItemdsIds.Contains(AssignedPopupId)) {
                    foreach (var i in FiltersToImportHelper.GetFiltersToImportFromAssignedPopup(AssignedPopupId, importedItemdsIds)) {
                        yield return i;
                    }
                }
            }

            yield break;
        }

        public override string ToString() {
            return Text;
        }

        public virtual bool IsDefault() {
            // Null or empty text counts as default, whatever the other properties hold.
            return string.IsNullOrEmpty(Text);
        }
    }
}
