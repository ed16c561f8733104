/*
 * Edits the list of game type options in a configuration. SetModel wraps the model's GameTypes in
 * a list view model, and the UI edits through the GameTypes property. GetModel writes the list
 * back and drops any entry whose GameType equals that of an earlier entry.
 */
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.Config
{
    public class ConfigGameTypesViewModel : ConfigViewModelBase<ConfigGameTypes>
    {
        private ListViewModel<GameTypeOption, GameTypeOptionViewModel> gameTypes;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigGameTypesViewModel(ConfigGameTypes model, bool setModel = true, object parent = null)
              : base(model, setModel, parent)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ConfigGameTypes model)
        {
            // Each call builds a new UndoRedoManager, so the undo history for the list starts
            // empty whenever a model is loaded.
            this.GameTypes = new GameTypesListViewModel(model.GameTypes, new UndoRedoManager());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ConfigGameTypes GetModel(ConfigGameTypes model)
        {
            model.GameTypes = this.GameTypes.GetModel();
            // Later entries with the same GameType as an earlier one are gathered first and
            // removed only after both loops, so the list is not changed while it is being indexed.
            // For example, types [X, Y, X] gather the entry at index 2 and leave [X, Y].
            List<GameTypeOption> gameTypeOptionList = new List<GameTypeOption>();
            for (int index1 = 0; index1 < model.GameTypes.Count; ++index1)
            {
                GameTypeOption gameType = model.GameTypes[index1];
                for (int index2 = index1 + 1; index2 < model.GameTypes.Count; ++index2)
                {
                    if (model.GameTypes[index2].GameType.Equals(gameType.GameType))
                        gameTypeOptionList.Add(model.GameTypes[index2]);
                }
            }
            gameTypeOptionList.ForEach(duplicate => model.GameTypes.Remove(duplicate));
            return model;
        }

        public ListViewModel<GameTypeOption, GameTypeOptionViewModel> GameTypes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.gameTypes;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.gameTypes = value;
                this.RaisePropertyChanged("GameTypes");
            }
        }

    }
}
