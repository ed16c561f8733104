/*
 * Font settings that either reference a TemplatedFont by id or carry custom options. A TemplateId
 * of 0 means custom, and a template id that no longer resolves also falls back to
 * CustomFontOptions.
 */
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class TemplatableFontOptions
    {
        [ProtoMember(1)]
        public int TemplateId{ get; set; }
        [ProtoMember(2)]
        public FontOptions CustomFontOptions;

        public FontOptions GetFontOptions()
        {
            if (TemplateId == 0)
                return CustomFontOptions;
            TemplatedFont font = TemplateId.GetEntity<TemplatedFont>();
            if (font == null)
                return CustomFontOptions;
            return font.FontOptions;
        }

        public void SetCustomFontOptions(FontOptions font)
        {
            CustomFontOptions = font;
            // Clearing the id makes GetFontOptions return these custom options.
            TemplateId = 0;
        }
    }
}
