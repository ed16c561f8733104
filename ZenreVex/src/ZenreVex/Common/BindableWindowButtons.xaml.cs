/*
 * Code-behind for a user control that only loads its XAML-defined content when constructed and
 * adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    /// <summary>
    /// Interaction logic for BindableWindowButtons.xaml
    /// </summary>
    public partial class BindableWindowButtons : UserControl
    {
        public BindableWindowButtons()
        {
            InitializeComponent();
        }
    }
}
