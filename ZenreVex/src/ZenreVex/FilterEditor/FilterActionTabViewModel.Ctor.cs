using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using static Common.Workflow;

namespace ZenreVex.FilterEditor
{
    public partial class FilterActionTabViewModel
    {
        /// <summary>The actions tab of the filter editor: the four streets' options; follows the selection of actions and rows,
        /// and whether it holds any action (IsDefault) as actions are added and removed.</summary>
        public FilterActionTabViewModel(Filter model, UndoRedoManager undoRedoManager, bool setModel = true, object parent = null)
            : base(model, false, parent)
        {
            UndoRedoManager = undoRedoManager;

            // These come from the shared event aggregator, so rows and actions outside this tab
            // also arrive here. The selection handlers check Contains first.
            EventAggregator.GetEvent<ActionRowSelected>().Subscribe(OnActionRowSelected);
            EventAggregator.GetEvent<ActionInFilterSelected>().Subscribe(OnActionSelected);
            EventAggregator.GetEvent<ActionRemoved>().Subscribe(OnActionRemoved);
            EventAggregator.GetEvent<ActionRowRemoved>().Subscribe(OnActionRowRemoved);
            EventAggregator.GetEvent<ActionAdded>().Subscribe(OnActionAdded);
            // ActionRemoved and ActionRowRemoved each have two handlers: one clears the selection,
            // the other recomputes IsDefault.
            EventAggregator.GetEvent<ActionRemoved>().Subscribe(OnActionChanged);
            EventAggregator.GetEvent<ActionRowRemoved>().Subscribe(OnActionRowChanged);

            // With setModel false or a null model, the street options stay null until SetModel is
            // called.
            if (setModel && model != null)
                SetModel(model);
        }
    }
}
