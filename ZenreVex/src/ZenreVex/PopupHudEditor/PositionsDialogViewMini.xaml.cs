using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public partial class PositionsDialogViewMini : UserControl
    {
    }
}
