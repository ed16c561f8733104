using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor.AddItemsToolbar;

namespace ZenreVex.PopupHudEditor
{
    public partial class EditorViewModel
    {
        /// <summary>
        /// The popup/HUD editor: the panels as the user left them, the add-table dialog, the buttons that add items
        /// (each adds to the selected stat page, undoably), the font, background and border dialogs starting from what
        /// was last applied, the filters' tree to drag filters from, and the editor's commands.
        /// </summary>
        public EditorViewModel()
        {
            PlayersRepository = Workflow.Get<PlayersRepository>();
            // The panels start as they were when the editor was last closed. OnParentWindowClosing
            // writes them back.
            IsPropertiesPanelCollapsed = ConfigPopupHudEditor.I.IsPropertiesPanelCollapsed;
            IsFiltersPanelCollapsed = ConfigPopupHudEditor.I.IsFiltersPanelCollapsed;
            AllowNotesContainer = true;
            AllowProfileDialog = true;
            AllowDisplayOptions = true;

            AddTableDialog = new AddTableDialogViewModel(this);
            // The buttons get a lambda, not the manager itself. UndoRedoManager follows the
            // selected popup and stat page, so it is read at click time and can be null.
            AddTabsButton = new AddTabsButtonViewModel(() => UndoRedoManager);
            AddNotesContainerButton = new AddNotesContainerButtonViewModel(() => UndoRedoManager);
            AddHandsContainerButton = new AddHandsContainerButtonViewModel(() => UndoRedoManager);
            AddPreflopDiagramButton = new AddPreflopDiagramButtonViewModel(() => UndoRedoManager);
            AddPostflopDiagramButton = new AddPostflopDiagramButtonViewModel(() => UndoRedoManager);

            // Each dialog starts from the last custom value that was applied and saved. If none
            // was saved, it uses the default.
            FontDialog = new TemplatableEntityDialogViewModel<FontOptions, FontOptionsViewModel>(this,
                x => new FontOptionsViewModel(x), ConfigEditorFontDialog.I.LastAppliedFont ?? FontOptions.Default);
            BackgroundDialog = new TemplatableEntityDialogViewModel<CellBackground, CellBackgroundViewModel>(this,
                x => new CellBackgroundViewModel(x), ConfigEditorBackgroundDialog.I.LastAppliedCustomBackground ?? CellBackground.Default);
            EditorBorderDialog = new TemplatableEntityDialogViewModel<BorderOptions, BorderOptionsViewModel>(this,
                x => new BorderOptionsViewModel(x), ConfigEditorBorderDialog.I.LastAppliedCustomBorder ?? new BorderOptions());

            FiltersTree = TreeHelper.CloneMultiEntityTree<Filter>();

            InitializeCommands();
        }
    }
}
