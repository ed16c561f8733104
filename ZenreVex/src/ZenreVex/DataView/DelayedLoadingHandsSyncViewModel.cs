/*
 * Wraps a delayed-loading hand list in a view model whose HandsItems collection is built over the
 * base class's Hands list with the given converter, so each Hand is presented as a T. Replacing
 * HandsItems raises a change notification for bindings.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.Infrastructure;
using ZenreVex.DataView.Controls;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    [Obsolete]
    public class DelayedLoadingHandsSyncViewModel<T> : DelayedLoadingHandsViewModel
    {
        public DelayedLoadingHandsSyncViewModel(List<int> handsIds, IConverter<Hand,T> converter, List<Hand> initialHands = null)
            : base(handsIds, initialHands)
        {
            HandsItems = new SyncObservableCollection<Hand, T>(Hands, converter);
        }
        
        public SyncObservableCollection<Hand, T> HandsItems
        {
            get => _handsItems;
            set
            {
                _handsItems = value;
                RaisePropertyChanged(nameof(HandsItems));
            }
        } private SyncObservableCollection<Hand, T> _handsItems;
    }
}
