/*
 * Maintains a filter's two lists of filter groups, postflop and board, and writes their ids back
 * into the filter. SetModel resolves the filter's stored group ids to entities and wraps each list
 * in a SelectedFilterGroupsViewModel that shares this tab's UndoRedoManager. IsDefault is true
 * while both lists are empty: it is computed once in SetModel and recomputed after every
 * collection change. GetModel replaces the filter's id lists with the ids of the current items, in
 * their current order. IsSelected raises the Selected event only when the tab switches from
 * unselected to selected.
 */
namespace ZenreVex.FilterEditor
{
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using global::Common;
    using Common.UndoRedo.Zenmenia;
    using ZenreVex.Common;
    using JetBrains.Annotations;
    using Model;


    /// <summary>
    /// Представление группы фильтров
    /// </summary>
    public partial class FilterGroupsTabViewModel : ViewModelBase<Filter>, ISelectable, IUndoRedoScope
    {

        #region Properties

        /// <summary>
        /// Доступные группы фильтров
        /// </summary>
        [UsedImplicitly]
        public AvailableFilterGroupsViewModel AvailableGroups
        {
            get { return _availableGroups; }
            set
            {
                _availableGroups = value;
                RaisePropertyChanged("AvailableGroups");
            }
        }

        /// <summary>
        /// Выбранные группы фильтров
        /// </summary>
        [UsedImplicitly]
        public SelectedFilterGroupsViewModel PostflopGroups
        {
            get { return _postflopGroups; }
            set
            {
                _postflopGroups = value;
                RaisePropertyChanged("PostflopGroups");
            }
        }

        /// <summary>
        /// Выбранные борд группы фильтров
        /// </summary>
        [UsedImplicitly]
        public SelectedFilterGroupsViewModel BoardGroups
        {
            get { return _boardGroups; }
            set
            {
                _boardGroups = value;
                RaisePropertyChanged("BoardGroups");
            }
        }
        #endregion

        #region Fields

        private AvailableFilterGroupsViewModel _availableGroups;
        private SelectedFilterGroupsViewModel _postflopGroups;
        private SelectedFilterGroupsViewModel _boardGroups;

        #endregion

        /// <summary>
        /// Выбран ли данный таб
        /// </summary>
        [UsedImplicitly]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The change is checked before assigning, so the Selected event fires only on a
                // transition from false to true. Setting true twice fires it once.
                bool changed = _isSelected != value;
                _isSelected = value;

                // _selected always has at least the empty delegate, so invoking it needs no null
                // check.
                if (changed && value)
                    _selected(this);

                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Не выбрано ни одной группы
        /// </summary>
        [UsedImplicitly]
        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                _isDefault = value;
                RaisePropertyChanged("IsDefault");
            }
        }

        private bool _isSelected;

        private bool _isDefault;

        /// <summary>
        /// The empty starting delegate means the event is never null, even when nothing has
        /// subscribed.
        /// </summary>
        private event Action<FilterGroupsTabViewModel> _selected = delegate { };

        #region Public methods

        /// <summary>
        /// Заполнение представления данными модели
        /// </summary>
        [UsedImplicitly]
        public override void SetModel(Filter model)
        {
            // UndoRedoManager must be assigned before SetModel runs, because both group lists take
            // it when they are built here.
            PostflopGroups = new SelectedFilterGroupsViewModel(model.GroupsIds.GetEntities<FilterGroup>().ToList(),
                                                               UndoRedoManager);

            BoardGroups = new SelectedFilterGroupsViewModel(model.BoardGroupsIds.GetEntities<FilterGroup>().ToList(),
                                                            UndoRedoManager);
            // This runs before the collection handlers are attached, so it sets the starting value
            // of IsDefault. For example, with 0 board groups and 2 postflop groups, IsDefault is
            // false.
            UpdateIsDefault();

            PostflopGroups.Items.CollectionChanged += PostflopGroupsOnCollectionChanged;
            BoardGroups.Items.CollectionChanged += BoardGroupsOnCollectionChanged;

        }

        /// <summary>
        /// Записать данные в модель
        /// </summary>
        [UsedImplicitly]
        public override Filter GetModel(Filter model)
        {
            // The stored id lists are overwritten completely rather than merged, so removed groups
            // disappear from the filter.
            model.GroupsIds = PostflopGroups.GetModel().Select(x => x.Id).ToList();
            model.BoardGroupsIds = BoardGroups.GetModel().Select(x => x.Id).ToList();

            return model;
        }

        #endregion
        private void UpdateIsDefault()
        {
            // IsDefault becomes true only when both lists are empty. Removing the last of 2
            // postflop groups while the board list is empty turns it true.
            IsDefault = BoardGroups.Items.Count == 0 && PostflopGroups.Items.Count == 0;
        }

        private void BoardGroupsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateIsDefault();
        }

        private void PostflopGroupsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateIsDefault();
        }

        /// <summary>
        /// Undo Redo менеджер
        /// </summary>
        public UndoRedoManager UndoRedoManager { get; set; }

        /// <summary>
        /// Subscriptions are forwarded to the private _selected event, which IsSelected raises with
        /// this tab as the argument.
        /// </summary>
        public event Action<FilterGroupsTabViewModel> Selected
        {
            add { _selected += value; }
            remove { _selected -= value; }
        }
    }
}
