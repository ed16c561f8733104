/*
 * Backs the bet sizing tab of a filter. SetModel wraps the filter's bet sizing options in a
 * BetSizingListViewModel, and GetModel writes that list back into Filter.BetSizing. IsDefault
 * records whether the list is empty and is recomputed after each change to its items. Changing
 * IsSelected from false to true raises the Selected event.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.Model;
using System;
using System.Collections.Specialized;

namespace ZenreVex.FilterEditor
{
    public partial class BetSizingTabViewModel : ViewModelBase<Filter>, ISelectable, IUndoRedoScope
    {
        /// <summary>
        /// Starts with an empty handler, so Selected(this) can be invoked without a null check when
        /// nothing has subscribed.
        /// </summary>
        public event Action<BetSizingTabViewModel> Selected = delegate { };
        public UndoRedoManager UndoRedoManager { get; set; }

        /// <summary>
        /// Passes whatever UndoRedoManager holds at this moment to the new list, so that property
        /// should be assigned first. Each call creates a new list and subscribes to that list's
        /// items.
        /// </summary>
        public override void SetModel(Filter model)
        {
            BetSizingOptions = new BetSizingListViewModel(model.BetSizing.BetSizingOptions, UndoRedoManager);

            CheckDefault();
            BetSizingOptions.Items.CollectionChanged += Items_CollectionChanged;
        }

        public override Filter GetModel(Filter model)
        {
            // Replaces the filter's option collection with one built from the current items.
            var betSizingOptions = BetSizingOptions.GetModel();
            model.BetSizing.BetSizingOptions = betSizingOptions;

            return model;
        }

        private ListViewModel<Model.BetSizingOption, BetSizingOptionViewModel> betSizingOptions;
        public ListViewModel<BetSizingOption, BetSizingOptionViewModel> BetSizingOptions
        {
            get
            {
                return betSizingOptions;
            }
            set
            {
                betSizingOptions = value;
                RaisePropertyChanged("BetSizingOptions");
            }
        }

        bool isDefault;
        public bool IsDefault
        {
            get { return isDefault; }
            set
            {
                isDefault = value;
                RaisePropertyChanged("IsDefault");
            }
        }

        bool isSelected;
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // Selected fires only on a false-to-true change, so assigning true twice raises it
                // once, while PropertyChanged is raised on every assignment.
                bool isChanged = (isSelected != value);
                isSelected = value;
                if ((isChanged) && (value))
                {
                    Selected(this);
                }
               
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// IsDefault becomes true when the list has no items, for example after the last option is
        /// removed. It is assigned only when the value differs, which avoids redundant change
        /// notifications.
        /// </summary>
        void CheckDefault()
        {
            bool isDefault = BetSizingOptions.Items.Count == 0;
            if (IsDefault != isDefault)
            {
                IsDefault = isDefault;
            }
        }

        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CheckDefault();
        }
    }
}
