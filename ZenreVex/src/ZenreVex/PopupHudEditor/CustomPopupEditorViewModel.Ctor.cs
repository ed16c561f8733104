/*
 * Constructors of the popup editor and of the font, border and background template view models.
 * Each template view model hands its base the template plus a function that wraps the template's
 * options in their own options view model.
 */
namespace ZenreVex.PopupHudEditor
{
    using Common;
    using global::Common;

    public partial class CustomPopupEditorViewModel
    {
        /// <summary>The editor of one popup, opened as a dialog: OK gives the edited popup as the dialog's result.</summary>
        public CustomPopupEditorViewModel(Model.Popup popup)
        {
            // The edited popup becomes the root popup view model, with this editor as its parent.
            RootPopup = new PopupViewModel(popup, this) { IsRootPopup = true };
            OkCommand = new RelayCommand(ExecuteOkCommand);
            NavigationMenu = new NavigationMenuViewModel(Properties.PopupHudEditor.PopupEditor);
        }
    }

    public partial class FontTemplateViewModel
    {
        public FontTemplateViewModel(Model.Template<FontOptions> model) : base(model, x => new FontOptionsViewModel(x))
        {
        }
    }

    public partial class BorderTemplateViewModel
    {
        public BorderTemplateViewModel(Model.Template<BorderOptions> model) : base(model, x => new BorderOptionsViewModel(x))
        {
        }
    }

    public partial class CellBackgroundTemplateViewModel
    {
        public CellBackgroundTemplateViewModel(Model.Template<Model.CellBackground> model) : base(model, x => new Model.CellBackgroundViewModel(x))
        {
        }
    }
}
