using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>A cell content view model whose font options are its own or a saved font template's.</summary>
    public interface IHasTemplatableFontOptionsViewModel : IHasFontOptionsViewModel
    {
        TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions { get; }
    }
}
