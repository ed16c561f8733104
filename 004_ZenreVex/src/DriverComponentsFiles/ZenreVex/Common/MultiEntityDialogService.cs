using Common.DialogService;
using ZenreVex.Common.Views;
using ZenreVex.Poker.Filters;
using static Common.DialogService.MultiEntityDialogConstants;

namespace ZenreVex.Common
{
    public partial class MultiEntityDialogService: IMultiEntityDialogService
    {
    }
}
