/*
 * Presents a fixed list of candidate items as checkboxes and maps them to and from the model list
 * of selected items. SetModel builds one CheckableItem per candidate, checked when the model
 * contains it, and subscribes to each one. Any later check change recomputes the summary object,
 * through the caller-supplied function, and the all-selected flag. GetModel reads the selection
 * back from the checked wrappers in candidate order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Common
{
    public class CheckableListViewModel<T> : ViewModelBase<List<T>>
    {
        private readonly List<T> _allItems;
        private readonly Func<List<T>, object> _getSelectionContent;

        private List<CheckableItem<T>> _items;
        private object _selectionContent;
        private bool _isAllItemsSelected;

        /// <summary>
        /// SetModel runs here, after _allItems and _getSelectionContent are assigned, since it
        /// reads both.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public CheckableListViewModel(List<T> model, List<T> allItems, Func<List<T>, object> getSelectionContent,
            bool setModel = true, object parent = null) : base(model, false, parent)
        {
            _allItems = allItems;
            _getSelectionContent = getSelectionContent;

            SetModel(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetModel(List<T> model)
        {
            // IsChecked is set in the initializer before the handler is attached, so building the
            // list triggers no change handling; membership uses the default equality of T.
            Items = _allItems.Select(x => new CheckableItem<T>
            {
                IsChecked = model.Contains(x),
                Item = x
            }).ToList();

            Items.ForEach(item => item.IsCheckedChanged += HandleItemIsCheckedChanged);

            SelectionContent = _getSelectionContent(model);
            // Compares counts only; for example, 3 selected out of 3 candidates gives true.
            IsAllItemsSelected = model.Count == _allItems.Count;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<T> GetModel(List<T> model)
        {
            return Items.Where(x => x.IsChecked).Select(x => x.Item).ToList();
        }

        public List<CheckableItem<T>> Items
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
			get { return _items; }
            [MethodImpl(MethodImplOptions.NoInlining)]
			set => _items = value;
		}

        public object SelectionContent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
			get { return _selectionContent; }
            [MethodImpl(MethodImplOptions.NoInlining)]
			set
            {
                _selectionContent = value;
                RaisePropertyChanged(nameof(SelectionContent));
            }
        }

        public bool IsAllItemsSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
			get { return _isAllItemsSelected; }
            [MethodImpl(MethodImplOptions.NoInlining)]
			set
            {
                _isAllItemsSelected = value;
                RaisePropertyChanged(nameof(IsAllItemsSelected));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleItemIsCheckedChanged(CheckableItem<T> item)
        {
            // Each item calls this after its new IsChecked value has been stored.
            var old = GetModel();

            SelectionContent = _getSelectionContent(GetModel());
            IsAllItemsSelected = old.Count == _allItems.Count;
        }
    }
}
