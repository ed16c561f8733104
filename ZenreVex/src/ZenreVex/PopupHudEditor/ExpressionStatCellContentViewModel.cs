/*
 * Stat cell view model for expression stats. It keeps the cell's displayed name in step with saved
 * edits by listening to the MultiEntitySaved event for ExpressionStat.
 */
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class ExpressionStatCellContentViewModel : StatCellContentViewModel<ExpressionStat>
    {
        public ExpressionStatCellContentViewModel(StatCellContent<ExpressionStat> model,
            Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManager, object parent)
            : base(model, undoRedoManager, parent)
        {
            EventAggregator.GetEvent<MultiEntitySaved<ExpressionStat>>().Subscribe(entity =>
            {
                // Saves of other expression stats are ignored. Only a save whose id matches this
                // cell's id renames it.
                if (entity.Id == EntityId)
                {
                    Name = entity.Name;
                }
            });
        }
    }
}
