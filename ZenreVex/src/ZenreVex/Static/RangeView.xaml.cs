/*
 * Declares RangeView, a WPF Control that adds no members of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Timers;
using ZenreVex.Poker;
using Common;

namespace ZenreVex.Static
{
    public class RangeView : Control
    {
    }
}
