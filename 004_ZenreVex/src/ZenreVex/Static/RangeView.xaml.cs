using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZenreVex.UserControls;
using System.Timers;
using ZenreVex.Poker;
using Common;

namespace ZenreVex.Static
{
    public class RangeView : Control
    {
    }
}
