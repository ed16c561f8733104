/*
 * Code-behind for a WPF user control; its layout lives in the paired XAML, with no added logic
 * here.
 */
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Логика взаимодействия для PostflopDiagramPropertiesView.xaml
    /// </summary>
    public partial class PostflopDiagramPropertiesView : UserControl
    {
        public PostflopDiagramPropertiesView()
        {
            // Loads the XAML markup, so named elements are null until this runs.
            InitializeComponent();
        }
    }
}
