/*
 * Builds a hand strength card. It records whether the card is nested and how deep, fills its items
 * from the model, then listens to its items and to cell selection and emptiness events before
 * computing its own emptiness.
 */
using System.Collections.ObjectModel;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using static Common.Workflow;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthCardViewModel
    {
        /// <summary>A card of the hand strength expression; a card inside another card has that card as parent.</summary>
        public HandStrengthCardViewModel(HandStrengthCard model, UndoRedoManager undoRedo, object parent)
            : base(model, false, parent)
        {
            this.undoRedo = undoRedo;
            IsRootCard = !(parent is HandStrengthCardViewModel);
            // Depth counts nesting: a root card is 0, a card inside it 1, and a card inside that
            // 2.
            TreeLevel = parent is HandStrengthCardViewModel parentCard ? parentCard.TreeLevel + 1 : 0;

            Items = new ObservableCollection<object>();
            if (model != null)
                SetModel(model);
            Items.CollectionChanged += ObservableCollection_CollectionChanged;

            EventAggregator.GetEvent<HandStrengthCellIsSelectedChanged>().Subscribe(UpdateSelectedCell);
            EventAggregator.GetEvent<HandStrengthCellIsEmptyChanged>().Subscribe(CardCellViewModel_IsEmptyUpdatedEventHandle);
            UpdateIsEmpty();
        }
    }
}
