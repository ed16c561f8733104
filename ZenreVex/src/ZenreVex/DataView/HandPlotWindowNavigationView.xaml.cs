/*
 * A navigation control for the hand plot window; its constructor only loads its layout defined in
 * XAML.
 */
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    public partial class HandPlotWindowNavigationView : UserControl
    {
        public HandPlotWindowNavigationView()
        {
            InitializeComponent();
        }
    }
}
