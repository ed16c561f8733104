/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no logic of its
 * own.
 */
using ZenreVex.Localization;
using System.Windows;
using System.Windows.Controls;


namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for ReportFilterDialogItemsView.xaml
    /// </summary>
    public partial class ReportFilterDialogItemsView : UserControl
    {
        public ReportFilterDialogItemsView()
        {
            InitializeComponent();
        }

    }
}
