#region

using System.Windows.Controls;

#endregion

namespace ZenreVex.Common
{
    /// <summary>
    ///     Логика взаимодействия для BaseStatsRangeView.xaml
    /// </summary>
    public partial class BaseStatsRangeView : UserControl
    {
    }
}
