/*
 * Builds a cell of a hand strength card. It keeps the undo manager and the owning card, and makes
 * empty lookups from the flop, turn and river hand values and board kinds to their flag view
 * models. It then sets up the commands and fills everything from the model.
 */
using System.Collections.Generic;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthCardCellViewModel
    {
        /// <summary>A cell of a hand strength card; model may be null for a new, empty cell.</summary>
        public HandStrengthCardCellViewModel(HandStrengthCardCell model, UndoRedoManager undoRedoManager, HandStrengthCardViewModel parentCard)
            : base(model, false, parentCard)
        {
            this.undoRedoManager = undoRedoManager;
            ParentCard = parentCard;

            // All six lookups exist before InitializeCommands and SetModel run below.
            flopHandValues = new Dictionary<HandValues, HandStrengthFlagViewModel>();
            turnHandValues = new Dictionary<HandValues, HandStrengthFlagViewModel>();
            riverHandValues = new Dictionary<HandValues, HandStrengthFlagViewModel>();
            flopBoardFlags = new Dictionary<FlopBoard, HandStrengthFlagViewModel>();
            turnBoardFlags = new Dictionary<TurnBoard, HandStrengthFlagViewModel>();
            riverBoardFlags = new Dictionary<RiverBoard, HandStrengthFlagViewModel>();

            // Commands are made before SetModel, so they exist once the cell is filled.
            InitializeCommands();
            SetModel(model);
        }
    }
}
