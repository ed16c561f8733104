using System.Windows.Controls;


namespace ZenreVex.Database
{
    public partial class PlayersCashFilterView : UserControl
    {
    }
}
