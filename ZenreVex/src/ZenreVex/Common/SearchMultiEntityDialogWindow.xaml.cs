/*
 * Dialog window whose constructor only loads its XAML-defined layout.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public partial class SearchMultiEntityDialogWindow : Window
    {
        public SearchMultiEntityDialogWindow(){
            InitializeComponent();
        }
    }
}
