/*
 * A WPF control that declares nothing beyond an empty public constructor.
 */
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class HelpToolTip: Control
    {
        public HelpToolTip()
        {
        }
    }
}
