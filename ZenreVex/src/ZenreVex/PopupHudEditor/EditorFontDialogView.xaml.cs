/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout through
 * InitializeComponent.
 */
using ZenreVex.Common;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Логика взаимодействия для EditorFontDialogView.xaml
    /// </summary>
    public partial class EditorFontDialogView : UserControl
    {

        public EditorFontDialogView()
        {
            InitializeComponent();
        }
    }
}
