/*
 * Dialog view model that exposes OnSelectedPlayersChanged to listeners wanting the
 * ReportsPlayersDialogResult of a player selection.
 */
using System;
using Common;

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
