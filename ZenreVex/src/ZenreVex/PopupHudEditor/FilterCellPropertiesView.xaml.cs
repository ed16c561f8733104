/*
 * WPF user control whose whole layout is declared in its paired XAML; this code adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Логика взаимодействия для FilterCellPropertiesView.xaml
    /// </summary>
    public partial class FilterCellPropertiesView : UserControl
    {
        public FilterCellPropertiesView()
        {
            // Builds the control's visual tree from its XAML markup.
            InitializeComponent();
        }
    }
}
