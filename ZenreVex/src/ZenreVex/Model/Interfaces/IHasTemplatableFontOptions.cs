using ZenreVex.Common;

namespace ZenreVex.Model.Interfaces
{
    /// <summary>A cell content whose font options are its own or a saved font template's.</summary>
    public interface IHasTemplatableFontOptions
    {
        /// <summary>
        /// Replacing it switches between own options and a template in one step.
        /// </summary>
        Templatable<FontOptions> TemplatableFontOptions { get; set; }
    }
}
