using Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>The popup and HUD editor's part of the start: the dialog that clones a stat over many filters.</summary>
    public class EditorModule
    {
        public void Initialize()
        {
            Workflow.RegisterInstance<IMassCloneDialogService>(new MassCloneDialogService());
        }
    }
}
