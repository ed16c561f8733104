/*
 * Code-behind for a XAML user control; its constructor only loads the markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ZenreVex.Config.Postflop_Diagram {

    public partial class ConfigPostflopDiagramView : UserControl {
        public ConfigPostflopDiagramView() {
            InitializeComponent();
        }
    }
}
