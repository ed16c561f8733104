/*
 * Edits which filter groups apply on the flop, turn and river. SetModel resolves each street's
 * stored ids into FilterGroup entities, drops null entries and wraps the rest in a selection list.
 * GetModel turns each list back into ids. Each street list and the available-groups pane get their
 * own undo/redo manager, so undoing in one list does not affect the others.
 */
using System.Linq;
using System.ComponentModel.DataAnnotations;

using ProtoBuf;

using Common;
using JalriVo;

using ZenreVex.Common;
using ZenreVex.FilterEditor;
using ZenreVex.Import;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public class ConfigBoardGroupsViewModel : ConfigViewModelBase<ConfigBoardGroups>
    {
        public ConfigBoardGroupsViewModel(ConfigBoardGroups model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
            // The available pane is built here and SetModel does not rebuild it, so reloading the
            // model leaves it as it is.
            AvailableGroups = new AvailableFilterGroupsViewModel(new Common.UndoRedo.Zenmenia.UndoRedoManager());
        }

        private AvailableFilterGroupsViewModel availableGroups;
        private SelectedFilterGroupsViewModel flopGroups;
        private SelectedFilterGroupsViewModel turnGroups;
        private SelectedFilterGroupsViewModel riverGroups;

        public override void SetModel(ConfigBoardGroups model)
        {
            // NotNull drops any id that yields a null entity, so a later save writes back only the
            // groups that were found. For example, ids [3, 9], where 9 gives null, come back out
            // as [3].
            FlopGroups = new SelectedFilterGroupsViewModel(model.FlopGroups
                .GetEntities<FilterGroup>()
                .NotNull()
                .ToList(), new Common.UndoRedo.Zenmenia.UndoRedoManager(), x => new FilterGroupViewModel(x));
            TurnGroups = new SelectedFilterGroupsViewModel(model.TurnGroups
                .GetEntities<FilterGroup>()
                .NotNull()
                .ToList(), new Common.UndoRedo.Zenmenia.UndoRedoManager(), x => new FilterGroupViewModel(x));
            RiverGroups = new SelectedFilterGroupsViewModel(model.RiverGroups
                .GetEntities<FilterGroup>()
                .NotNull()
                .ToList(), new Common.UndoRedo.Zenmenia.UndoRedoManager(), x => new FilterGroupViewModel(x));
        }

        public override ConfigBoardGroups GetModel(ConfigBoardGroups model)
        {
            // Replaces each street's stored list wholesale with the ids of the groups currently
            // selected, so removals made in the editor are what gets saved.
            model.FlopGroups = FlopGroups.GetModel().Select(x => x.Id).ToList();
            model.TurnGroups = TurnGroups.GetModel().Select(x => x.Id).ToList();
            model.RiverGroups = RiverGroups.GetModel().Select(x => x.Id).ToList();
            return model;
        }

        public AvailableFilterGroupsViewModel AvailableGroups
        {
            get { return availableGroups; }
            set
            {
                availableGroups = value;
                RaisePropertyChanged("AvailableGroups");
            }
        }

        public SelectedFilterGroupsViewModel FlopGroups
        {
            get { return flopGroups; }
            set
            {
                flopGroups = value;
                RaisePropertyChanged("FlopGroups");
            }
        }

        public SelectedFilterGroupsViewModel TurnGroups
        {
            get { return turnGroups; }
            set
            {
                turnGroups = value;
                RaisePropertyChanged("TurnGroups");
            }
        }

        public SelectedFilterGroupsViewModel RiverGroups
        {
            get { return riverGroups; }
            set
            {
                riverGroups = value;
                RaisePropertyChanged("RiverGroups");
            }
        }
    }
}
