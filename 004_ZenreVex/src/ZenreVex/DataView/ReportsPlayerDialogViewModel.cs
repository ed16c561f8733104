using System;
using Common;
using ZenreVex.DataModel.DataProviders;

namespace ZenreVex.DataView
{
    public class ReportsPlayerDialogViewModel : ObservableObject
    {
        public event Action<ReportsPlayersDialogResult> OnSelectedPlayersChanged;

        public ReportsPlayerDialogViewModel(ReportsPlayersDialogResult initialDialogResult)
        {
        }
    }
}
