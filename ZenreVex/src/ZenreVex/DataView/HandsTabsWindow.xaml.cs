using System.Windows;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public partial class HandsTabsWindow
    {
    }
}
