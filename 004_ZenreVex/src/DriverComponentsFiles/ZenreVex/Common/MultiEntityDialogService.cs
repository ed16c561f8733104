using ZenreVex.Common.Views;
using ZenreVex.Poker.Filters;

namespace ZenreVex.Common
{
    public partial class MultiEntityDialogService: IMultiEntityDialogService
    {
    }
}
