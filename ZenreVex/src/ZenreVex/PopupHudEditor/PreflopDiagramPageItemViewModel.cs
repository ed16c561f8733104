/*
 * Keeps a preflop diagram item snapped to an allowed diagram size while it is resized.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class PreflopDiagramPageItemViewModel : StatPageItemViewModel
    {
        private readonly PreflopDiagramViewModel _diagramViewModel;
        private readonly UndoRedoManager _undoRedoManager;

        public override void Shift(DeltaSize delta)
        {
            base.Shift(delta);

            var nearestSize = PreflopDiagramAllowedSizes.GetNearestSize(Bounds.Width);
            // The loop reads Bounds.Width again after each SetSize and ends only when the size
            // nearest that width is already the diagram's SizeId.
            while (nearestSize.Id != _diagramViewModel.SizeId)
            {
                _diagramViewModel.SetSize(nearestSize);

                nearestSize = PreflopDiagramAllowedSizes.GetNearestSize(Bounds.Width);
            }
        }
    }
}
