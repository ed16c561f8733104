namespace ZenreVex.Common
{
    /// <summary>
    /// Content of an Ok/Cancel dialog that decides whether Ok can be pressed
    /// </summary>
    public interface IOkCancelDialogContent
    {
        /// <summary>
        /// False keeps the dialog's Ok disabled, for instance while the content is invalid.
        /// </summary>
        bool OkCanExecute();
    }
}
