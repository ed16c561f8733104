using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>The font options of a stats table cell's content.</summary>
    public static class StatsTableCellFontOptionsViewModel
    {
        /// <summary>Takes the font of its template again, as the template stands now (a custom font stays).</summary>
        public static void InitTemplateFonts(IHasTemplatableFontOptionsViewModel content)
        {
            // Only a non-zero template id is looked up again; with 0 the font options stay as they
            // are.
            int templateId = content.FontOptions.GetModel().TemplateId;
            if (templateId != 0)
                content.FontOptions.SetTemplate(templateId.GetEntity<Template<FontOptions>>());
        }
    }
}
