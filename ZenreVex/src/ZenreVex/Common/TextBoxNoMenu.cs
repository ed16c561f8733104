/*
 * TextBox subclass that exposes its protected OnKeyDown, so other code can push key events into
 * it.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public class TextBoxNoMenu : TextBox
    {
        #region Methodes

        public void PushOnKeyDown(KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        #endregion
    }
}
