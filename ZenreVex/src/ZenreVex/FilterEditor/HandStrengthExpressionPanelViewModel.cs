/*
 * Keeps a flat list of top-level hand-strength cards, always ending in one empty placeholder card,
 * and lets the user combine selected cards with And/Or operators, negate, ungroup or remove them.
 * SetModel seeds the list from one model card, and GetModel hands back the model of the first
 * non-empty card. Structural edits go through InsertCard and RemoveCard, which each push their
 * inverse onto the undo manager. GroupSelection and Ungroup wrap those calls in an undo
 * transaction so they undo as one step. Derived flags (root, first item, tree depth, IsDefault)
 * are recomputed from Cards by the update methods that the event handlers call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthExpressionPanelViewModel : ViewModelBase<HandStrengthCard>, ISelectionScope
    {
        [UndoRedoTestIgnore]
        readonly UndoRedoManager m_undoRedoManager;

        ObservableCollection<HandStrengthCardViewModel> m_cards;
        HandStrengthCardViewModel m_selectedCard;
        bool _isDefault;
        /// <summary>
        /// Deepest TreeLevel among all cards and their descendants, where top-level cards count as
        /// level 1.
        /// </summary>
        int m_maxCardsTreeLevel;

        ICommand m_andCommand;
        ICommand m_orCommand;
        ICommand m_notCommand;
        ICommand m_ungroupCommand;
        RelayCommand<HandStrengthCardViewModel> m_removeCardCommand;


        #region Mappings

        public override void SetModel(HandStrengthCard model)
        {
            // Guarantees the card has a cell, so the GetAllCells().First() call below has an
            // element to select.
            if (model.Items.Count == 0)
                model.Items.Add(new HandStrengthCardCell());

            Cards.Add(new HandStrengthCardViewModel(model, m_undoRedoManager, this));

            // Appends the trailing empty placeholder when the model card already holds content.
            UpdateEmptyCard();

            Cards.First().GetAllCells().First().IsSelected = true;
            SelectedCard = Cards.First();

            UpdateIsDefault();
            UpdateMaxCardsTreeLevel();
        }

        public override HandStrengthCard GetModel(HandStrengthCard model)
        {
            // The parameter is not used. The result is null when every card is empty, and only the
            // first non-empty card's model is returned.
            return Cards.FirstOrDefault(x => !x.IsEmpty)?.GetModel();
        }

        public ObservableCollection<HandStrengthCardViewModel> Cards
        {
            get { return m_cards; }
            set
            {
                m_cards = value;
                RaisePropertyChanged("Cards");
            }
        }

        [UndoRedoTestIgnore]
        public HandStrengthCardViewModel SelectedCard
        {
            get { return m_selectedCard; }
            set
            {
                m_selectedCard = value;
                RaisePropertyChanged("SelectedCard");
            }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                _isDefault = value;
                RaisePropertyChanged("IsDefault");
            }
        }

        public int MaxCardsTreeLevel
        {
            get { return m_maxCardsTreeLevel; }
            set
            {
                m_maxCardsTreeLevel = value;
                RaisePropertyChanged("MaxCardsTreeLevel");
            }
        }

        #endregion

        
        void PrepareCommands()
        {
            AndCommand = new RelayCommand(AndCommandExecute, AndCommandCanExecute);
            OrCommand = new RelayCommand(OrCommandExecute, OrCommandCanExecute);
            NotCommand = new RelayCommand(NotCommandExecute, NotCommandCanExecute);
            UngroupCommand = new RelayCommand(UngroupCommandExecute, UngroupCommandCanExecute);
            RemoveCardCommand = new RelayCommand<HandStrengthCardViewModel>(RemoveCard, RemoveCardCanExecute);
        }

        public ICommand AndCommand
        {
            get { return m_andCommand; }
            set { m_andCommand = value; }
        }

        public ICommand OrCommand
        {
            get { return m_orCommand; }
            set { m_orCommand = value; }
        }

        public ICommand NotCommand
        {
            get { return m_notCommand; }
            set { m_notCommand = value; }
        }

        public ICommand UngroupCommand
        {
            get { return m_ungroupCommand; }
            set { m_ungroupCommand = value; }
        }

        public RelayCommand<HandStrengthCardViewModel> RemoveCardCommand
        {
            get { return m_removeCardCommand; }
            set { m_removeCardCommand = value; }
        }


        #region Actions

        public void GroupSelection(HandStrengthOperators @operator)
        {
            // Excludes the empty placeholder even when it is selected, so two selected cards with
            // one of them empty wrap a single card.
            var selectedCards = Cards.Where(x => x.IsSelected && !x.IsEmpty).ToList();

            if (selectedCards.Count <= 0)
                return;

            // All removals and the insert below are recorded under one transaction, so a single
            // undo restores the original cards.
            using (new UndoTransaction(m_undoRedoManager, "GroupsSelection"))
            {
                var newCard = new HandStrengthCardViewModel(new HandStrengthCard(), m_undoRedoManager, this);

                foreach (var card in selectedCards)
                {
                    // Single-cell cards are unwrapped into the new card, while compound cards are
                    // nested whole. Example: [A] and [Not, B] grouped with And give the items A,
                    // And, Not, B, which NormalizeCard then folds into A, AndNot, B.
                    if (card.ContainsSingleCell)
                        card.Items.ForEach(x => newCard.AddItem(x));
                    else
                        newCard.AddItem(card);

                    // Adds an operator only between operands, never after the last one.
                    if (card != selectedCards.Last())
                        newCard.AddItem(new HandStrengthCardOperatorViewModel(new HandStrengthCardOperator { Operator = @operator }, m_undoRedoManager, newCard));

                    RemoveCard(card);
                }

                // The combined card goes to the top of the list.
                InsertCard(0, newCard);

                ClearSelection();
                newCard.UnselectAllChildren();

                NormalizeCard(newCard);
            }
        }

        /// <summary>
        /// Each cell of each given card becomes its own card, and operators between cells are not
        /// carried over. New cards are inserted at Cards.Count, so they land after every existing
        /// card, including the empty placeholder. The originals are removed only after all cells
        /// are copied out.
        /// </summary>
        public void Ungroup(List<HandStrengthCardViewModel> cards)
        {
            using (new UndoTransaction(m_undoRedoManager, "Ungroup"))
            {
                foreach (var cell in cards.SelectMany(x => x.GetAllCells()))
                {
                    var newCard = new HandStrengthCardViewModel(null, m_undoRedoManager, this);

                    newCard.AddItem(cell);

                    AddCard(newCard);
                }

                cards.ForEach(x => RemoveCard(x));
            }
        }

        /// <summary>
        /// Merges each pair of adjacent operators into one: Not after And becomes AndNot, Not after
        /// Or becomes OrNot, and any other pair becomes Or. Example: for [A, And, Not, B] at i = 2,
        /// AndNot is inserted at 2, then Not and And are removed, giving [A, AndNot, B]. The loop
        /// then steps i back so the merged operator is checked against its new neighbour.
        /// </summary>
        void NormalizeCard(HandStrengthCardViewModel card)
        {
            for (var i = 1; i < card.Items.Count; i++)
            {
                var item1 = card.Items[i];
                var item2 = card.Items[i - 1];

                if (!(item1 is HandStrengthCardOperatorViewModel) || !(item2 is HandStrengthCardOperatorViewModel))
                    continue;

                var op1 = item1.Cast<HandStrengthCardOperatorViewModel>().SelectedOperator;
                var op2 = item2.Cast<HandStrengthCardOperatorViewModel>().SelectedOperator;
                var newOperator = HandStrengthOperators.Or;

                if (op1 == HandStrengthOperators.Not && op2 == HandStrengthOperators.And)
                {
                    newOperator = HandStrengthOperators.AndNot;
                }
                else if (op1 == HandStrengthOperators.Not && op2 == HandStrengthOperators.Or)
                {
                    newOperator = HandStrengthOperators.OrNot;
                }

                card.InsertItem(i, new HandStrengthCardOperatorViewModel(new HandStrengthCardOperator { Operator = newOperator }, m_undoRedoManager, card));
                card.RemoveItem(item1);
                card.RemoveItem(item2);

                // The list shrank by one, so the same position is checked again on the next pass.
                i--;
            }
        }

        #endregion

        public void AddCard(HandStrengthCardViewModel card, bool toPushUndo = true)
        {
            InsertCard(Cards.Count, card, toPushUndo);
        }

        /// <summary>
        /// With toPushUndo false the insertion stays out of the undo history. Otherwise
        /// RemoveCard(card) is recorded as its inverse.
        /// </summary>
        public void InsertCard(int index, HandStrengthCardViewModel card, bool toPushUndo = true)
        {
            if (toPushUndo)
                m_undoRedoManager.Push(x => x.RemoveCard(card), this, "");

            Cards.Insert(index, card);
        }

        public void RemoveCard(HandStrengthCardViewModel card)
        {
            // The index is captured before removal, so undo reinserts the card at its old
            // position.
            var index = Cards.IndexOf(card);

            m_undoRedoManager.Push(x => x.InsertCard(index, card), this, "");
            Cards.Remove(card);

            // When the selected card is removed, selection moves to the card that now occupies the
            // same index. If the removed card was last, selection falls back to the new last card.
            if (SelectedCard == card)
            {
                SelectedCard = null;

                if (Cards.Count > index)
                {
                    Cards[index].IsSelected = true;
                    SelectedCard = Cards[index];
                }
                else if (Cards.Count > 0)
                {
                    Cards[Cards.Count - 1].IsSelected = true;
                    SelectedCard = Cards[Cards.Count - 1];
                }
            }

            // A card is always left with its first cell selected.
            if (SelectedCard != null)
                SelectedCard.GetAllCells().First().IsSelected = true;
        }

        #region Methods

        #region ISelectionScope Methods

        /// <summary>
        /// Ctrl-click toggles selection of the clicked item's top-level card and clears cell
        /// selection, which builds the multi-card selection that And/Or need. A plain click selects
        /// only that top-level card and, when a cell was clicked, that cell as well.
        /// </summary>
        public void OnSelectionInitiated(SelectionInitiatedArgs args)
        {
            if (args.IsControlPressed)
            {
                foreach (var card in Cards)
                    card.UnselectAllChildren();

                var rootCard = GetRootCard(args.Source);
                rootCard.IsSelected = !rootCard.IsSelected;
            }
            else
            {
                ClearSelection();

                SelectedCard = GetRootCard(args.Source);
                SelectedCard.IsSelected = true;

                if (args.Source is HandStrengthCardCellViewModel)
                    args.Source.Cast<HandStrengthCardCellViewModel>().IsSelected = true;
            }

            args.Handled = true;
        }

        #endregion

        /// <summary>
        /// Leaves exactly one empty card, and it is the last one: one is appended when the last
        /// card holds content, and a duplicate empty last card is dropped. Example: [X, E1, E2]
        /// drops E2, keeping E1 at the end.
        /// </summary>
        public void UpdateEmptyCard()
        {
            var last = Cards.Last();

            if (!last.IsEmpty)
            {
                AddCard(new HandStrengthCardViewModel(new HandStrengthCard { Items = new List<ProtoObject> { new HandStrengthCardCell() } }, m_undoRedoManager, this));
            }
            else if (Cards.Count > 1 && Cards.PrevLast().IsEmpty)
            {
                Cards.Remove(last);
            }

            last = Cards.LastOrDefault(x => x.IsEmpty);

            // Removes any other empty cards left earlier in the list, keeping only the one found
            // above.
            LinqExtensions.Remove(Cards, x => x != last && x.IsEmpty);
        }

        /// <summary>
        /// SelectedCard ends up null whenever Cards holds at least one card.
        /// </summary>
        public void ClearSelection()
        {
            foreach (var card in Cards)
            {
                card.IsSelected = false;
                card.UnselectAllChildren();

                SelectedCard = null;
            }
        }

        public void UpdateFirstCard()
        {
            foreach (var card in Cards)
                card.IsFirstItem = false;

            Cards[0].IsFirstItem = true;
        }

        public HandStrengthCardViewModel GetRootCard(object item)
        {
            return Cards.FirstOrDefault(x => x == item || x.ContainsChild(item));
        }

        /// <summary>
        /// Top-level cards plus all their descendants; Union drops duplicates.
        /// </summary>
        public IEnumerable<HandStrengthCardViewModel> GetAllCards()
        {
            return Cards.Union(Cards.SelectMany(x => x.GetAllCards()));
        }

        #endregion


        #region Updates

        void UpdateIsDefault()
        {
            IsDefault = Cards.All(x => x.IsEmpty);
        }

        void UpdateMaxCardsTreeLevel()
        {
            // Resets top-level cards to level 1 and lets each card renumber its children before
            // the maximum is taken.
            Cards.ForEach(x => { x.TreeLevel = 1; x.UpdateChildTreeLevels(); });
            MaxCardsTreeLevel = GetAllCards().MaxOrDefault(x => x.TreeLevel);
        }

        void UpdateRootCards()
        {
            // Top-level cards are marked root first, then every descendant is unmarked.
            Cards.ForEach(x => { x.IsRootCard = true; x.GetAllCards().ForEach(y => y.IsRootCard = false); });
        }

        #endregion


        #region Event Handlers

        void Cards_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateRootCards();
            UpdateFirstCard();
            UpdateMaxCardsTreeLevel();
            UpdateIsDefault();
        }

        void OnCardIsSelectedChanged(HandStrengthCardViewModel obj)
        {
            // Reacts only to top-level cards; nested cards are ignored.
            if (!Cards.Contains(obj))
                return;

            UpdateEmptyCard();
            UpdateIsDefault();
            UpdateRootCards();
        }

        void Card_TreeLevelChanged(HandStrengthCardViewModel obj)
        {
            UpdateMaxCardsTreeLevel();
            UpdateRootCards();
        }

        #endregion


        #region Commands Actions

        void AndCommandExecute()
        {
            GroupSelection(HandStrengthOperators.And);
        }

        bool AndCommandCanExecute()
        {
            // Needs two or more selected top-level cards to have something to join.
            return Cards.CountAtLeast(2, x => x.IsSelected);
        }

        void OrCommandExecute()
        {
            GroupSelection(HandStrengthOperators.Or);
        }

        bool OrCommandCanExecute()
        {
            return Cards.CountAtLeast(2, x => x.IsSelected);
        }

        void NotCommandExecute()
        {
            SelectedCard.AddNot();
        }

        bool NotCommandCanExecute()
        {
            // Negation needs a selected card with content, and NotCommandExecute relies on this
            // check to avoid calling AddNot on null.
            return SelectedCard != null && !SelectedCard.IsEmpty;
        }

        void UngroupCommandExecute()
        {
            Ungroup(Cards.Where(x => x.IsSelected).ToList());
        }

        bool UngroupCommandCanExecute()
        {
            // Enabled only when a selected card holds more than one cell, since a single-cell card
            // has nothing to split.
            return Cards.Any(x => x.IsSelected && !x.ContainsSingleCell);
        }

        bool RemoveCardCanExecute(HandStrengthCardViewModel x)
        {
            // Never removes the empty placeholder or the only remaining card.
            return Cards.Count > 1 && !x.IsEmpty;
        }

        #endregion
    }
}
