/*
 * Holds one card of a nested hand-strength expression tree; its Items mix child cards, cells and
 * operators, which are built from the model in SetModel and turned back into model objects in
 * GetModel. Every item change goes through InsertItem or RemoveItem, and each pushes its inverse
 * onto the shared UndoRedoManager. Emptiness and selection are computed from the whole subtree
 * through GetAllCells and GetAllCards. Changes to emptiness and to Items are published through the
 * EventAggregator.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System.Windows.Input;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthCardViewModel : ViewModelBase<HandStrengthCard>, ISelectable
    {
        /// <summary>
        /// Passed to every child view model created here, so the whole tree records into one undo
        /// history.
        /// </summary>
        private readonly UndoRedoManager undoRedo;
        private ObservableCollection<object> items;
        private bool isSelected;
        private bool isEmpty;
        private bool isRootCard;
        private HandStrengthCardCellViewModel selectedCardCell;
        private bool isFirstItem;
        private int treeLevel;

        public override void SetModel(HandStrengthCard model)
        {
            // Appends to Items without clearing it first, so Items must already exist; model items
            // of any other type are skipped.
            foreach (ProtoObject item in model.Items)
            {
                if (item is HandStrengthCard)
                {
                    Items.Add(new HandStrengthCardViewModel(item as HandStrengthCard, undoRedo, this));
                    continue;
                }
                if (item is HandStrengthCardCell)
                {
                    Items.Add(new HandStrengthCardCellViewModel(item.Cast<HandStrengthCardCell>(), undoRedo, this));
                }
                else if (item is HandStrengthCardOperator)
                {
                    Items.Add(new HandStrengthCardOperatorViewModel(item.Cast<HandStrengthCardOperator>(), undoRedo, this));
                }
            }
        }

        /// <summary>
        /// A null model is returned unchanged; otherwise its Items are replaced by the children's
        /// models, with null view models and null models dropped.
        /// </summary>
        public override HandStrengthCard GetModel(HandStrengthCard model)
        {
            if (model != null)
            {
                model.Items = Items?
                    .Cast<ViewModelBase>()
                    .NotNull()
                    .Select(x => x.GetModelBase())
                    .NotNull()
                    .Cast<ProtoObject>()
                    .ToList();
            }

            return model;
        }

        /// <summary>
        /// Enabled only for an empty, unselected card with no selected cell; it selects the first
        /// cell in the subtree and tells the nearest panel ancestor. A new command object is
        /// created on each read.
        /// </summary>
        public ICommand SelectCommand => new RelayCommand(() =>
        {
            GetAllCells().First().IsSelected = true;
            this.FindParent<HandStrengthExpressionPanelViewModel>().OnSelectionInitiated(new SelectionInitiatedArgs(GetAllCells().First()));
        }, () => !IsSelected && IsEmpty && SelectedCardCell == null);

        #region ISelectable

        public ObservableCollection<object> Items
        {
            get => items;
            set
            {
                items = value;
                RaisePropertyChanged("Items");
            }
        }

        [UndoRedoTestIgnore]
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public bool IsEmpty
        {
            get => isEmpty;
            set
            {
                // Publishes and raises only on a real change, so listeners are not notified when
                // the value is set again unchanged.
                if(isEmpty != value)
                {
                    isEmpty = value;
                    EventAggregator.GetEvent<HandStrengthCardIsEmptyChanged>().Publish(this);

                    RaisePropertyChanged("IsEmpty");
                }
            }
        }

        public bool IsRootCard
        {
            get => isRootCard;
            set
            {
                isRootCard = value;
                RaisePropertyChanged("IsRootCard");
            }
        }

        public HandStrengthCardCellViewModel SelectedCardCell
        {
            get => selectedCardCell;
            set
            {
                selectedCardCell = value;
                RaisePropertyChanged("SelectedCardCell");
            }
        }

        public bool IsFirstItem
        {
            get => isFirstItem;
            set
            {
                isFirstItem = value;
                RaisePropertyChanged("IsFirstItem");
            }
        }

        public int TreeLevel
        {
            get => treeLevel;
            set
            {
                treeLevel = value;
                RaisePropertyChanged("TreeLevel");
            }
        }

        #endregion

        private void UpdateIsEmpty()
        {
            // Operators do not count as content. Example: a card holding one operator and one
            // nested card whose cells are all empty is empty.
            IsEmpty = Items.Count == 0 || (GetAllCells().All(x => x.IsEmpty) && GetAllCards().All(x => x.IsEmpty));
        }

        private void UpdateIsSelected()
        {
            IsSelected = GetAllCells().Any(x => x.IsSelected);
        }

        public IEnumerable<HandStrengthCardViewModel> GetAllCards()
        {
            // Depth-first: each direct child card comes before its own descendants; Union drops
            // repeated entries.
            return GetCards().SelectMany(x => x.ToIEnumerableWithSingleItem().Union(x.GetAllCards()));
        }

        public IEnumerable<HandStrengthCardViewModel> GetCards()
        {
            return Items.OfType<HandStrengthCardViewModel>();
        }

        #region Undo/Redo

        public void AddItem(object item, bool toPushUndo = true)
        {
            InsertItem(Items.Count, item, toPushUndo);
        }

        public void InsertItem(int index, object item, bool toPushUndo = true)
        {
            // Undoing an insert removes the same item again.
            void DoOperation(HandStrengthCardViewModel x) => x.RemoveItem(item);

            if (toPushUndo)
            {
                // Callers pass false to change Items without recording an undo step.
                undoRedo.Push(new UndoRedoOperation<HandStrengthCardViewModel>(DoOperation), this);
            }

            if (item is IHasParent hasParent)
            {
                // Reparents the item so it reports this card as its parent.
                hasParent.Parent = this;
            }

            Items.Insert(index, item);
        }

        public void RemoveItem(object item)
        {
            // The index is captured before removal so the undo step reinserts the item at its old
            // position.
            int index = Items.IndexOf(item);

            void DoOperation(HandStrengthCardViewModel x) => x.InsertItem(index, item);

            undoRedo.Push(new UndoRedoOperation<HandStrengthCardViewModel>(DoOperation), this);

            Items.Remove(item);
        }

        /// <summary>
        /// Toggles a leading Not inside one undo transaction. Items must be non-empty, because
        /// First() throws otherwise.
        /// </summary>
        public void AddNot()
        {
            using (new UndoTransaction(undoRedo, "AddNot"))
            {
                if (Items.First() is HandStrengthCardOperatorViewModel && (
                        (HandStrengthCardOperatorViewModel)Items.First()).SelectedOperator == HandStrengthOperators.Not)
                {
                    RemoveItem(Items.First());

                    if(Items.First() is HandStrengthCardViewModel cardViewModel)
                    {
                        ClearAllItems();
                        // The unwrapped card is already removed, but its item list is still
                        // reachable; AddItem reparents each item to this card.
                        cardViewModel.Items.ForEach(x => AddItem(x));
                    }

                    return;
                }

                // Example: [A, And, B] becomes [Not, card(A, And, B)], while a lone cell [A]
                // becomes [Not, A].
                if (!ContainsSingleCell)
                {
                    HandStrengthCardViewModel newCard = new HandStrengthCardViewModel(new HandStrengthCard(), undoRedo, this);

                    foreach (object item in Items)
                    {
                        newCard.AddItem(item);
                    }

                    ClearAllItems();
                    AddItem(newCard);
                }

                InsertItem(0, new HandStrengthCardOperatorViewModel(new HandStrengthCardOperator() { Operator = HandStrengthOperators.Not }, undoRedo, this));
            }
        }

        #endregion

        /// <summary>
        /// Counts cells across the whole subtree, so a card with no cells also returns true.
        /// </summary>
        public bool ContainsSingleCell => GetAllCells().Count() <= 1;

        public HandStrengthCardCellViewModel GetCell(int index)
        {
            // The index counts only direct cells and skips operators and cards; an index out of
            // range throws.
            return Items.OfType<HandStrengthCardCellViewModel>().ElementAt(index);
        }

        public IEnumerable<HandStrengthCardCellViewModel> GetAllCells()
        {
            // GetAllCards already reaches deep cards, and each of those cards recurses again, so
            // the same cells turn up more than once; Union removes these repeats.
            return Items.OfType<HandStrengthCardCellViewModel>().Union(GetAllCards().SelectMany(x => x.GetAllCells()));
        }

        public void ClearAllItems()
        {
            using (new UndoTransaction(undoRedo, ""))
            {
                // A snapshot is iterated because RemoveItem changes Items; the transaction groups
                // the separate removal steps into one undo step.
                Items.ToList().ForEach(RemoveItem);
            }
        }

        public void UnselectAllChildren()
        {
            // Clears the direct selectable children, then every nested card clears its own
            // children.
            Items.OfType<ISelectable>().ForEach(x => x.IsSelected = false);
            GetAllCards().ForEach(x => x.UnselectAllChildren());
        }

        public bool ContainsChild(object item)
        {
            if (Items.Contains(item))
            {
                return true;
            }

            // Searches direct items first, then recurses through nested cards.
            return GetAllCards().Any(x => x.ContainsChild(item));
        }

        public void UpdateChildTreeLevels()
        {
            foreach (HandStrengthCardViewModel currentCard in Items.OfType<HandStrengthCardViewModel>())
            {
                // Each child card is set one level below this card, so this card's own level must
                // be set before the call.
                currentCard.TreeLevel = TreeLevel + 1;
                currentCard.UpdateChildTreeLevels();
            }
        }

        private void ObservableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every Items change recomputes emptiness and then announces the new contents.
            UpdateIsEmpty();
            EventAggregator.GetEvent<HandStrengthCardItemsChanged>().Publish(this);
        }

        private void UpdateSelectedCell(HandStrengthCardCellViewModel currentViewModel)
        {
            // Ignores cells outside this subtree; a deselected cell clears SelectedCardCell.
            if (ContainsChild(currentViewModel))
            {
                SelectedCardCell = currentViewModel.IsSelected ? currentViewModel : null;
            }
        }

        private void CardCellViewModel_IsEmptyUpdatedEventHandle(HandStrengthCardCellViewModel currentCell)
        {
            // Only direct child cells trigger a recompute here.
            if (Items.Contains(currentCell))
            {
                UpdateIsEmpty();
            }
        }
    }
}
