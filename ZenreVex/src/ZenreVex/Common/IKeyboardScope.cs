using System.Windows.Input;

namespace ZenreVex.Common
{
    /// <summary>
    /// Handles the keys pressed in the view it is the data context of (KeyboardScopeHelper)
    /// </summary>
    public interface IKeyboardScope
    {
        /// <returns>true when the key is handled</returns>
        bool OnKeyPressed(KeyEventArgs e);
    }
}
