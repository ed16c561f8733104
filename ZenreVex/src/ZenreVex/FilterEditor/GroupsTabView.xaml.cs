namespace ZenreVex.FilterEditor
{
    using System.Windows.Controls;

    /// <summary>
    /// Вью таба с группами фильтров
    /// </summary>
    public partial class GroupsTabView : UserControl
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public GroupsTabView()
        {
            // Loads the XAML markup; named child elements stay null before this.
            InitializeComponent();
        }
    }
}
