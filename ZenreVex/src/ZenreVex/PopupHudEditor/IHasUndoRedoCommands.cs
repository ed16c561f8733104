using System.Windows.Input;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>A window's view model with undo and redo commands (the editor's toolbar and hotkeys run them).</summary>
    public interface IHasUndoRedoCommands
    {
        ICommand UndoCommand { get; }

        ICommand RedoCommand { get; }
    }
}
