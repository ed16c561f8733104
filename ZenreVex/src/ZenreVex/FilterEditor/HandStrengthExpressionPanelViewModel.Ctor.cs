using System.Collections.ObjectModel;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using static Common.Workflow;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthExpressionPanelViewModel
    {
        /// <summary>
        /// The hand strength expression: its cards, the and/or/not/ungroup commands; it follows its cards when they
        /// empty (the empty card and IsDefault) and when their items change (the tree levels).
        /// </summary>
        public HandStrengthExpressionPanelViewModel(HandStrengthCard model, UndoRedoManager undoRedoManager, bool setModel = true, object parent = null)
            : base(model, false, parent)
        {
            m_undoRedoManager = undoRedoManager;
            Cards = new ObservableCollection<HandStrengthCardViewModel>();
            // Hooked before SetModel, so the first Cards.Add already runs the root, first-item,
            // level and default updates.
            Cards.CollectionChanged += Cards_CollectionChanged;
            PrepareCommands();

            // Keeps the trailing empty card and IsDefault in step when a root card's emptiness
            // changes.
            EventAggregator.GetEvent<HandStrengthCardIsEmptyChanged>().Subscribe(OnCardIsSelectedChanged);
            // Recomputes tree levels and root flags whenever any card's items change.
            EventAggregator.GetEvent<HandStrengthCardItemsChanged>().Subscribe(Card_TreeLevelChanged);

            if (setModel && model != null)
                SetModel(model);
        }
    }
}
