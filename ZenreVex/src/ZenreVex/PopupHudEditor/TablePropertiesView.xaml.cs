/*
 * Code-behind for a WPF user control that does nothing beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Логика взаимодействия для TablePropertiesView.xaml
    /// </summary>
    public partial class TablePropertiesView : UserControl
    {
        public TablePropertiesView()
        {
            // Keep this first in the constructor so any later code finds the XAML-built tree
            // already in place.
            InitializeComponent();
        }
    }
}
