using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public partial class FiltersListView : UserControl
    {
    }
}
