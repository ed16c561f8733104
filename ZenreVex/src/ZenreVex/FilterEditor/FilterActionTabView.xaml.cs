using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Interaction logic for FilterActionTabView.xaml
    /// </summary>
    public partial class FilterActionTabView : UserControl
    {
        public FilterActionTabView()
        {
            // Loads the XAML; elements named there stay null until this call returns.
            this.InitializeComponent();
        }
    }
}
