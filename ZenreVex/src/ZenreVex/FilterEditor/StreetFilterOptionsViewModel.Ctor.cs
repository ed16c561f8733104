using System.Collections.ObjectModel;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
    public partial class StreetFilterOptionsViewModel
    {
        /// <summary>A street's part of a filter: its details and its rows of actions, the last row always empty.</summary>
        public StreetFilterOptionsViewModel(StreetFilterOptions model, Streets street, UndoRedoManager undoRedoManager)
            : base(model, false)
        {
            this.undoRedoManager = undoRedoManager;
            Street = street;
            IsPreflopStreet = street == Streets.Preflop;
            // The collection and the manager must exist before SetModel, which adds rows into
            // ActionRows.
            ActionRows = new ObservableCollection<ActionRowViewModel>();
            RemoveActionRowCommand = new RelayCommand<ActionRowViewModel>(RemoveActionRow);

            SetModel(model);
            // The handler is subscribed after SetModel, so loading fires nothing. SetModel sets
            // IsFirstInList itself instead.
            ActionRows.CollectionChanged += OnRowsCollectionChanged;
        }
    }
}
