namespace ZenreVex.Common
{
    /// <summary>
    /// The service of the entity dialogs, registered in Workflow by CommonModule (MultiEntityDialogService)
    /// </summary>
    public interface IMultiEntityDialogService
    {
    }
}
