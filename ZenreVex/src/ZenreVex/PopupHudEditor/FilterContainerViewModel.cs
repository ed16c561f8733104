/*
 * Links a model that carries a filter id to the loaded Filter that id names. SetModel turns the id
 * into a Filter, and GetModel writes the current id back. A dropped Filter replaces the current
 * one. A saved-filter event swaps in the fresh instance when its id matches.
 */
using System;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class FilterContainerViewModel<T> : ViewModelBase<T>, IDropReceiver<Filter>, IFilterContainer
        where T : IFilterContainer
    {
        private readonly UndoRedoManager _undoRedoManager;
        private Filter filter;

        #region Properties

        public Filter Filter
        {
            get { return filter; }
            set
            {
                filter = value;
                RaisePropertyChanged(nameof(Filter));
            }
        }

        /// <summary>
        /// Reads zero when no filter is set. Setting it resolves the id through GetFilter, which
        /// raises Filter through the Filter setter and then raises FilterId.
        /// </summary>
        public int FilterId
        {
            get { return Filter?.Id ?? 0; }
            set
            {
                Filter = value.GetFilter();
                RaisePropertyChanged(nameof(FilterId));
            }
        }

        #endregion

        #region Constructor

        protected FilterContainerViewModel(T model, UndoRedoManager undoRedoManager, object parent) : base(model, true,
            parent)
        {
            _undoRedoManager = undoRedoManager;
            EventAggregator.GetEvent<MultiEntitySaved<Filter>>().Subscribe(OnFilterSaved);
        }

        #endregion

        public override void SetModel(T model)
        {
            FilterId = model.FilterId;
        }

        public override T GetModel(T model)
        {
            int id = Filter?.Id ?? 0;
            model.FilterId = id;
            return model;
        }

        public bool OnDragOver(Filter obj)
        {
            return true;
        }

        public void Receive(Filter filter)
        {
            FilterId = filter.Id;
        }

        /// <summary>
        /// Keeps the shown filter current after it is edited and saved elsewhere; saved filters
        /// with other ids are ignored.
        /// </summary>
        private void OnFilterSaved(Filter filter)
        {
            if (filter.Id == this.FilterId)
            {
                Filter = filter;
            }
        }
    }
}
