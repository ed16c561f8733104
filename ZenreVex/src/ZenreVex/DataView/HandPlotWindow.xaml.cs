using System.Windows.Controls;
using ObteTia;

namespace ZenreVex.DataView
{
    public partial class HandPlotWindow : MaterialWindow
    {
    }
}
