/*
 * Supplies a new, empty WPF Window as the root view and carries Left, Right and IsTranparent as
 * plain public fields.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public class WindowLogical : FrameworkElementLogical
    {
        #region Члены

        public double Left;
        public double Right;
        public bool IsTranparent;

        #endregion

        #region Методы

        public override FrameworkElement GetRootView()
        {
            return new Window();
        }

        #endregion
    }
}
