/*
 * Registers, at startup, the mass-clone dialog service and one view model factory per stat page
 * item and cell content type with EditorFactory. Each factory receives the model, an undo value
 * and a parent, and builds the matching view model.
 */
using Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The popup and HUD editor's part of the start: the dialog that clones a stat over many filters, and the view
    /// model that the editor makes for each kind of stat page item and cell content (EditorFactory).
    /// </summary>
    public class EditorModule
    {
        public void Initialize()
        {
            Workflow.RegisterInstance<IMassCloneDialogService>(new MassCloneDialogService());
            RegisterViewModels();
        }

        private static void RegisterViewModels()
        {
            // stat page items
            EditorFactory.RegisterViewModel<StatsTable>((x, undo, parent) => new StatsTableViewModel(x, undo, parent));
            // The popup view model takes no undo argument; the factory's undo value is ignored
            // here.
            EditorFactory.RegisterViewModel<Popup>((x, undo, parent) => new PopupViewModel(x, parent));
            EditorFactory.RegisterViewModel<NotesContainer>((x, undo, parent) => new NotesContainerViewModel(x, undo, parent));
            EditorFactory.RegisterViewModel<HandsContainer>((x, undo, parent) => new HandsContainerViewModel(x, undo, parent));
            EditorFactory.RegisterViewModel<PreflopDiagramOptions>((x, undo, parent) => new PreflopDiagramViewModel(x, undo, parent));

            // cell contents
            EditorFactory.RegisterViewModel<TextCellContent>((x, undo, parent) => new TextCellContentViewModel(x, undo, parent));
            EditorFactory.RegisterViewModel<NicknameCellContent>((x, undo, parent) => new NicknameCellContentViewModel(x, undo, parent));
            EditorFactory.RegisterViewModel<CashWinRateCellContent>((x, undo, parent) => new CashWinRateContentViewModel(x, undo, parent));
            // StatCellContent<Filter> and StatCellContent<ExpressionStat> are registered as
            // separate type arguments, each with its own view model.
            EditorFactory.RegisterViewModel<StatCellContent<Filter>>((x, undo, parent) => new FilterCellContentViewModel(x, undo, parent));
            EditorFactory.RegisterViewModel<StatCellContent<ExpressionStat>>((x, undo, parent) => new ExpressionStatCellContentViewModel(x, undo, parent));
            // The second argument here is true rather than undo: BadgeCellContentViewModel takes
            // it as setModel, passed on to its base, and the factory's undo value goes unused.
            EditorFactory.RegisterViewModel<BadgeCellContent>((x, undo, parent) => new BadgeCellContentViewModel(x, true, parent));
            EditorFactory.RegisterViewModel<HandsCounterCellContent>((x, undo, parent) => new HandsCounterCellContentViewModel(x, undo, parent));
            EditorFactory.RegisterViewModel<StacksizeCellContent>((x, undo, parent) => new StacksizeCellContentViewModel(x, undo, parent));
            EditorFactory.RegisterViewModel<EffStacksizeCellContent>((x, undo, parent) => new EffStacksizeCellContentViewModel(x, undo, parent));
            EditorFactory.RegisterViewModel<EffStacksizeVsHeroCellContent>((x, undo, parent) => new EffStacksizeVsHeroCellContentViewModel(x, undo, parent));
            EditorFactory.RegisterViewModel<NotesIconCellContent>((x, undo, parent) => new NotesIconCellContentViewModel(x, true, parent));
            // Likewise true goes to BlindsVsStealCellContentViewModel as setModel; undo is
            // dropped.
            EditorFactory.RegisterViewModel<BlindsVsStealCellContent>((x, undo, parent) => new BlindsVsStealCellContentViewModel(x, true, parent));
            // Argument order differs here: parent comes second, cast with as to
            // StatsTableCellViewModel, so any other parent type arrives as null; undo comes last.
            EditorFactory.RegisterViewModel<PostflopDiagramCellContent>((x, undo, parent) => new PostflopDiagramCellContentViewModel(x, parent as StatsTableCellViewModel, undo));
        }
    }
}
