/*
 * A protobuf-serialized cell that shows a hands count for one filter, chosen by FilterId, with its
 * own font and alignment. The font is kept as a Templatable wrapper, and the FontOptions property
 * reads and writes the value inside it. ToString resolves the filter by id so the cell can be
 * labelled with the filter's name.
 */
using Common;

using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

using ProtoBuf;

using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class HandsCounterCellContent : ProtoObject, IFilterContainer, IHasFontOptions, IHasTemplatableFontOptions, IAlignable, IShouldBeShownAfterFold
    {
        private int filterId;

        private Templatable<FontOptions> templatableFontOptions;

        private HorizontalAlignment horizontalAlignment;

        private VerticalAlignment verticalAlignment;

        [ProtoMember(1)]
        public int FilterId
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.filterId;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.filterId = value;
        }

        [ProtoMember(2)]
        public Templatable<FontOptions> TemplatableFontOptions
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.templatableFontOptions;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.templatableFontOptions = value;
        }

        /// <summary>
        /// IsRequired makes protobuf-net write the alignment even when it equals the enum default,
        /// so a stored default value is kept rather than left out.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.horizontalAlignment;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.horizontalAlignment = value;
        }

        [ProtoMember(4, IsRequired = true)]
        public VerticalAlignment VerticalAlignment
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get => this.verticalAlignment;
            [MethodImpl(MethodImplOptions.NoInlining)] set => this.verticalAlignment = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Gives "HC:" followed by the filter's name, or "HC:not found" when the id resolves to
            // no Filter.
            return "HC:" + (this.FilterId.GetEntity<Filter>()?.Name ?? "not found");
        }

        public FontOptions FontOptions
        {
            // Returns null when no wrapper exists yet, rather than creating one on read.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return this.TemplatableFontOptions?.Value; }
            // The wrapper is created on first write, and the value is always stored as a custom
            // value through SetCustomValue.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.TemplatableFontOptions == null)
                {
                    this.TemplatableFontOptions = new Templatable<FontOptions>();
                }

                this.TemplatableFontOptions.SetCustomValue(value);
            }
        }
    }
}
