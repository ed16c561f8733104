/*
 * Backs a popup HUD layout editor. It tracks the root popup and the currently selected popup. It
 * applies font, background and border choices from the templatable dialogs to the selected cells
 * of the selected stat page, inside an undo transaction, and then saves the last applied choice to
 * the matching config singleton. Undo and redo always follow the selected popup's selected stat
 * page, so changing the selection changes which history the commands act on. Keyboard shortcuts
 * are routed to delete, undo and redo, and the collapse state of the properties and filters panels
 * is written to config when the parent window closes.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor.AddItemsToolbar;

namespace ZenreVex.PopupHudEditor
{
    public partial class EditorViewModel : ObservableObject, ITemplatedEntityDialogObserver<FontOptions>, ITemplatedEntityDialogObserver<CellBackground>, ITemplatedEntityDialogObserver<BorderOptions>, IAddTable, IHasUndoRedoCommands, IParentWindowClosingObserver, IKeyboardScope
    {
        protected PlayersRepository PlayersRepository;
        private NavigationMenuViewModel _navigationMenu;
        private PopupViewModel _rootPopup;
        private PopupViewModel _selectedPopup;
        private AddTableDialogViewModel _addTableDialog;
        private bool _allowNotesContainer;
        private bool _allowProfileDialog;
        private TemplatableEntityDialogViewModel<FontOptions, FontOptionsViewModel> _fontDialog;
        private TemplatableEntityDialogViewModel<CellBackground, CellBackgroundViewModel> _backgroundDialog;
        private TemplatableEntityDialogViewModel<BorderOptions, BorderOptionsViewModel> _editorBorderDialog;
        private bool _isPropertiesPanelCollapsed;
        private bool _isFiltersPanelCollapsed;
        private AddNotesContainerButtonViewModel _addNotesContainerButton;
        private AddHandsContainerButtonViewModel _addHandsContainerButton;
        private AddPreflopDiagramButtonViewModel _addPreflopDiagramButton;
        private AddTabsButtonViewModel _addTabsButton;
        private AddPostflopDiagramButtonViewModel _addPostflopDiagramButton;
        private MultiEntityRootFolder<Filter> _filtersTree;
        private bool _allowDisplayOptions;
        private ICommand _previewCommand;
        private ICommand _switchIsCollapsedPropertiesCommand;
        private ICommand _switchIsCollapsedFiltersCommand;
        private ICommand _undoCommand;
        private ICommand _redoCommand;

        /// <summary>
        /// Recomputed on every read from the current selection, and null when no stat page is
        /// selected. No change notification is raised for it, so callers must read it fresh instead
        /// of caching it.
        /// </summary>
        public UndoRedoManager UndoRedoManager => SelectedPopup?.SelectedStatPage?.UndoRedoManager;

        public NavigationMenuViewModel NavigationMenu
        {
            get { return _navigationMenu; }
            set
            {
                _navigationMenu = value;
                RaisePropertyChanged("NavigationMenu");
            }
        }

        public PopupViewModel RootPopup
        {
            get { return _rootPopup; }
            set
            {
                _rootPopup = value;
                // Assigning a new root also makes it the selection, so the editor never keeps a
                // selection from a previous root.
                SelectedPopup = value;

                RaisePropertyChanged("RootPopup");
            }
        }

        public PopupViewModel SelectedPopup
        {
            // Falls back to the root when nothing has been selected yet, so readers get null only
            // when the root itself is null.
            get { return _selectedPopup ?? RootPopup; }
            set
            {
                // Skips the notification when the same popup is assigned again. If the field is
                // already null and null is assigned, this also returns early, and the getter still
                // yields the root.
                if (_selectedPopup == value) return;

                //If selected item set to null (e.g. when object was deleted) then select root popup
                _selectedPopup = value ?? RootPopup;

                RaisePropertyChanged("SelectedPopup");
            }
        }

        public AddTableDialogViewModel AddTableDialog
        {
            get { return _addTableDialog; }
            set
            {
                // Unlike most properties here, this setter and the two Allow setters below raise
                // no PropertyChanged, so bindings see only the value present when they first read
                // it.
                _addTableDialog = value;
            }
        }

        public bool AllowNotesContainer
        {
            get { return _allowNotesContainer; }
            set
            {
                _allowNotesContainer = value;
            }
        }

        public bool AllowProfileDialog
        {
            get { return _allowProfileDialog; }
            set
            {
                _allowProfileDialog = value;
            }
        }

        public TemplatableEntityDialogViewModel<FontOptions, FontOptionsViewModel> FontDialog
        {
            get { return _fontDialog; }
            set
            {
                _fontDialog = value;
                RaisePropertyChanged("FontDialog");
            }
        }

        public TemplatableEntityDialogViewModel<CellBackground, CellBackgroundViewModel> BackgroundDialog
        {
            get { return _backgroundDialog; }
            set
            {
                _backgroundDialog = value;
                RaisePropertyChanged("BackgroundDialog");
            }
        }

        public TemplatableEntityDialogViewModel<BorderOptions, BorderOptionsViewModel> EditorBorderDialog
        {
            get { return _editorBorderDialog; }
            set
            {
                _editorBorderDialog = value;
                RaisePropertyChanged("EditorBorderDialog");
            }
        }

        public bool IsPropertiesPanelCollapsed
        {
            get { return _isPropertiesPanelCollapsed; }
            set
            {
                _isPropertiesPanelCollapsed = value;
                RaisePropertyChanged("IsPropertiesPanelCollapsed");
            }
        }

        public bool IsFiltersPanelCollapsed
        {
            get { return _isFiltersPanelCollapsed; }
            set
            {
                _isFiltersPanelCollapsed = value;
                RaisePropertyChanged("IsFiltersPanelCollapsed");
            }
        }

        public AddNotesContainerButtonViewModel AddNotesContainerButton
        {
            get { return _addNotesContainerButton; }
            set
            {
                _addNotesContainerButton = value;
                RaisePropertyChanged("AddNotesContainerButton");
            }
        }

        public AddHandsContainerButtonViewModel AddHandsContainerButton
        {
            get { return _addHandsContainerButton; }
            set
            {
                _addHandsContainerButton = value;
                RaisePropertyChanged("AddHandsContainerButton");
            }
        }

        public AddPreflopDiagramButtonViewModel AddPreflopDiagramButton
        {
            get { return _addPreflopDiagramButton; }
            set
            {
                _addPreflopDiagramButton = value;
                RaisePropertyChanged("AddPreflopDiagramButton");
            }
        }

        public AddTabsButtonViewModel AddTabsButton
        {
            get { return _addTabsButton; }
            set
            {
                _addTabsButton = value;
                RaisePropertyChanged("AddTabsButton");
            }
        }

        public AddPostflopDiagramButtonViewModel AddPostflopDiagramButton
        {
            get { return _addPostflopDiagramButton; }
            set
            {
                _addPostflopDiagramButton = value;
                RaisePropertyChanged("AddPostflopDiagramButton");
            }
        }

        public MultiEntityRootFolder<Filter> FiltersTree
        {
            get { return _filtersTree; }
            set
            {
                _filtersTree = value;
                RaisePropertyChanged("FiltersTree");
            }
        }

        public bool AllowDisplayOptions
        {
            get { return _allowDisplayOptions; }
            set
            {
                _allowDisplayOptions = value;
                RaisePropertyChanged("AllowDisplayOptions");
            }
        }

        /// <summary>
        /// A template id of 0 stands for a custom font. For example, applying template 5 stores id
        /// 5 with IsLastAppliedTemplatedFont true, and applying a custom font stores the font with
        /// id 0 and the flag false. Saving runs on every apply and sits outside any undo
        /// transaction.
        /// </summary>
        private void ApplyAndSaveFontDialogOptions(FontOptions lastAppliedFont, int lastAppliedTemplatedFontId)
        {
            ConfigEditorFontDialog.I.LastAppliedFont = lastAppliedFont;
            ConfigEditorFontDialog.I.LastAppliedTemplatedFontId = lastAppliedTemplatedFontId;
            ConfigEditorFontDialog.I.IsLastAppliedTemplatedFont = lastAppliedTemplatedFontId != 0;
            ConfigEditorFontDialog.I.Save();
        }

        public void OnApplyCustomEntityExecute(FontOptions entity)
        {
            // Nothing is applied and no config is saved when no stat page is selected.
            if (SelectedPopup?.SelectedStatPage == null)
                return;

            // Only cells whose content implements IHasTemplatableFontOptionsViewModel are changed;
            // any other cell is skipped without error. CloneByProto runs inside the lambda, so
            // each cell gets its own copy rather than sharing one instance. The template argument
            // is passed as null, so the cell switches to the custom font.
            using (new UndoTransaction(UndoRedoManager, nameof(OnApplyCustomEntityExecute)))
                SelectedPopup.SelectedStatPage.GetSelectedCells().Select(i => i.Content).OfType<IHasTemplatableFontOptionsViewModel>().ForEach(i => i.FontOptions.SetValuesUndoable(entity.CloneByProto(), null));

            ApplyAndSaveFontDialogOptions(entity, 0);
        }

        public void OnApplyTemplateExecute(Template<FontOptions> templatedEntity)
        {
            if (SelectedPopup?.SelectedStatPage == null)
                return;

            // Mirror of the custom case: the custom value is null and each cell receives its own
            // clone of the template.
            using (new UndoTransaction(UndoRedoManager, nameof(OnApplyTemplateExecute)))
                SelectedPopup.SelectedStatPage.GetSelectedCells().Select(i => i.Content)
                    .OfType<IHasTemplatableFontOptionsViewModel>()
                    .ForEach(i => i.FontOptions.SetValuesUndoable(null, templatedEntity.CloneByProto()));

            // The font is stored as null and the template id is stored, so the id alone records
            // the last choice.
            ApplyAndSaveFontDialogOptions(null, templatedEntity.Id);
        }

        /// <summary>
        /// Same scheme as the font options: id 0 means the custom background was applied last.
        /// </summary>
        private void ApplyAndSaveBackgroundDialogOptions(CellBackground lastAppliedCustomBackground, int lastAppliedTemplatedBackgroundId)
        {
            ConfigEditorBackgroundDialog.I.LastAppliedCustomBackground = lastAppliedCustomBackground;
            ConfigEditorBackgroundDialog.I.LastAppliedTemplatedBackgroundId = lastAppliedTemplatedBackgroundId;
            ConfigEditorBackgroundDialog.I.IsLastAppliedTemplatedBackground = lastAppliedTemplatedBackgroundId != 0;
            ConfigEditorBackgroundDialog.I.Save();
        }

        public void OnApplyCustomEntityExecute(CellBackground customValue)
        {
            if (SelectedPopup?.SelectedStatPage == null)
                return;

            // Unlike fonts, every selected cell has a Background, so no type filter is needed.
            // Each cell gets its own clone of the custom value.
            using (new UndoTransaction(UndoRedoManager, nameof(OnApplyCustomEntityExecute)))
                SelectedPopup.SelectedStatPage.GetSelectedCells().ForEach(i => i.Background.SetValuesUndoable(customValue.CloneByProto(), null));

            ApplyAndSaveBackgroundDialogOptions(customValue, 0);
        }

        public void OnApplyTemplateExecute(Template<CellBackground> template)
        {
            if (SelectedPopup?.SelectedStatPage == null)
                return;

            // The custom value is null and each selected cell receives its own clone of the
            // template.
            using (new UndoTransaction(UndoRedoManager, nameof(OnApplyTemplateExecute)))
                SelectedPopup.SelectedStatPage.GetSelectedCells().ForEach(i => i.Background.SetValuesUndoable(null, template.CloneByProto()));

            ApplyAndSaveBackgroundDialogOptions(null, template.Id);
        }

        /// <summary>
        /// Same scheme as the font and background options: id 0 means the custom border was applied
        /// last.
        /// </summary>
        private void ApplyAndSaveBorderDialogOptions(BorderOptions lastAppliedCustomBorder, int lastAppliedTemplatedBorderId)
        {
            ConfigEditorBorderDialog.I.LastAppliedCustomBorder = lastAppliedCustomBorder;
            ConfigEditorBorderDialog.I.LastAppliedTemplatedBorderId = lastAppliedTemplatedBorderId;
            ConfigEditorBorderDialog.I.IsLastAppliedTemplatedBorder = lastAppliedTemplatedBorderId != 0;
            ConfigEditorBorderDialog.I.Save();
        }

        public void OnApplyCustomEntityExecute(BorderOptions entity)
        {
            if (SelectedPopup?.SelectedStatPage == null)
                return;

            // Borders are set per stats table through SetBorderToSelectedCells instead of per
            // cell. The entity is passed directly, without CloneByProto.
            using (new UndoTransaction(UndoRedoManager, ""))
                SelectedPopup.SelectedStatPage.GetStatsTables().ForEach(i => i.SetBorderToSelectedCells(entity, null));

            ApplyAndSaveBorderDialogOptions(entity, 0);
        }

        public void OnApplyTemplateExecute(Template<BorderOptions> template)
        {
            if (SelectedPopup?.SelectedStatPage == null)
                return;

            // The template itself is passed to each table, not a clone, and the custom value is
            // null.
            using (new UndoTransaction(UndoRedoManager, ""))
                SelectedPopup.SelectedStatPage.GetStatsTables().ForEach(i => i.SetBorderToSelectedCells(null, template));

            ApplyAndSaveBorderDialogOptions(null, template.Id);
        }

        /// <summary>
        /// Preview and undo/redo are built with can-execute checks. The two panel toggles have
        /// none, so they can always run.
        /// </summary>
        private void InitializeCommands()
        {
            PreviewCommand = new RelayCommand(PreviewExecute, PreviewCanExecute);
            SwitchIsCollapsedPropertiesCommand = new RelayCommand(SwitchIsPropertiesCollapsedExecute);
            SwitchIsCollapsedFiltersCommand = new RelayCommand(SwitchIsFiltersCollapsedExecute);
            UndoCommand = new RelayCommand(UndoCommandExecute, UndoCanExecute);
            RedoCommand = new RelayCommand(RedoExecute, RedoCanExecute);
        }

        /// <summary>
        /// These command properties raise no PropertyChanged, so they need to be assigned through
        /// InitializeCommands before the view binds to them.
        /// </summary>
        public ICommand PreviewCommand
        {
            get { return _previewCommand; }
            set { _previewCommand = value; }
        }

        public ICommand SwitchIsCollapsedPropertiesCommand
        {
            get { return _switchIsCollapsedPropertiesCommand; }
            set { _switchIsCollapsedPropertiesCommand = value; }
        }

        public ICommand SwitchIsCollapsedFiltersCommand
        {
            get { return _switchIsCollapsedFiltersCommand; }
            set { _switchIsCollapsedFiltersCommand = value; }
        }

        public ICommand UndoCommand
        {
            get { return _undoCommand; }
            set { _undoCommand = value; }
        }

        public ICommand RedoCommand
        {
            get { return _redoCommand; }
            set { _redoCommand = value; }
        }

        public void UndoExecute()
        {
        }

        public virtual void PreviewExecute()
        {
            throw new NotImplementedException();
        }

        public virtual bool PreviewCanExecute()
        {
            throw new NotImplementedException();
        }

        public void AddTable(int columns, int rows)
        {
            // Does nothing when no stat page is selected. The column and row counts are passed
            // straight to the page's create-table command.
            if (SelectedPopup.SelectedStatPage != null)
                SelectedPopup.SelectedStatPage.CreateTableInCenterCommand.Execute(new CreateTableCommandParameter(0, 0, columns, rows));
        }

        #region Methods helps to handle updates from child ViewModels 
        public void OnItemInWorkingAreaSelected(ViewModelBase item)
        {
            // Moves the selection to the nearest PopupViewModel above the clicked item. If that
            // lookup yields null, the SelectedPopup setter falls back to the root.
            SelectedPopup = ViewModelTreeHelper.FindParent<PopupViewModel>(item);
        }

        public void OnStatPageItemRemoved(StatPageItemViewModel removedItem)
        {
            // Reacts only when the removed item held the currently selected popup. The selection
            // then moves to the popup that contained the removed item, so it never points at a
            // deleted popup.
            if (removedItem.Content is PopupViewModel && SelectedPopup == removedItem.Content)
                SelectedPopup = ViewModelTreeHelper.FindParent<PopupViewModel>(removedItem);
        }
        #endregion Methods helps to handle updates from child ViewModels 

        #region Methods helps to catch window closing
        public void OnParentWindowClosing()
        {
            // Writes and saves config only when at least one collapse flag differs from the stored
            // value, so closing without changes causes no save.
            if (ConfigPopupHudEditor.I.IsFiltersPanelCollapsed != IsFiltersPanelCollapsed ||
                ConfigPopupHudEditor.I.IsPropertiesPanelCollapsed != IsPropertiesPanelCollapsed)
            {
                ConfigPopupHudEditor.I.IsFiltersPanelCollapsed = IsFiltersPanelCollapsed;
                ConfigPopupHudEditor.I.IsPropertiesPanelCollapsed = IsPropertiesPanelCollapsed;
                ConfigPopupHudEditor.I.Save();
            }
        }
        #endregion Methods helps to catch window closing

        public bool OnKeyPressed(KeyEventArgs e)
        {
            if (AppConditions.IsLeakTestMode)
            {
                RedoCommand.Execute(null);
                return true;
            }

            // Delete is checked before the Ctrl shortcuts and deletes the selected items of the
            // current stat page. If no stat page is selected, the key falls through the remaining
            // checks and the method returns false.
            if (e.Key == Key.Delete && SelectedPopup?.SelectedStatPage != null)
            {
                SelectedPopup.SelectedStatPage.DeleleSelectedItemsCommand.Execute(null);
                return true;
            }

            // The test is exact equality with Control, so Ctrl+Shift+Z or Ctrl+Alt+Z do not match.
            // The key is reported as handled even when there is nothing to undo, so it does not
            // reach other handlers.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Z)
            {
                if (UndoCommand.CanExecute(null))
                    UndoCommand.Execute(null);
                return true;
            }

            // Same as undo: only a bare Ctrl+Y matches, and the key is consumed even when the redo
            // history is empty.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Y)
            {
                if (RedoCommand.CanExecute(null))
                    RedoCommand.Execute(null);
                return true;
            }

            // Returning false lets other keyboard scopes handle the key.
            return false;
        }

        private void SwitchIsPropertiesCollapsedExecute()
        {
            // Bound to the panel toggle button. The new value is saved only when the window
            // closes, through OnParentWindowClosing.
            IsPropertiesPanelCollapsed = !IsPropertiesPanelCollapsed;
        }

        private void SwitchIsFiltersCollapsedExecute()
        {
            IsFiltersPanelCollapsed = !IsFiltersPanelCollapsed;
        }

        private void UndoCommandExecute()
        {
            // Does no null check of its own and relies on UndoCanExecute being checked first, as
            // OnKeyPressed and command bindings do.
            UndoRedoManager.Undo();
        }

        private bool UndoCanExecute()
        {
            // The command is disabled when no stat page is selected, because there is then no
            // manager, and also when that page's history has nothing to undo.
            return UndoRedoManager != null && UndoRedoManager.HasUndoOperations;
        }

        private void RedoExecute()
        {
            // Like undo, assumes RedoCanExecute has already confirmed a manager exists.
            UndoRedoManager.Redo();
        }

        private bool RedoCanExecute()
        {
            // The command is disabled when no stat page is selected or when the page's history has
            // nothing to redo.
            return UndoRedoManager != null && UndoRedoManager.HasRedoOperations;
        }
    }
}
