using Common;

using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>A blinds vs steal cell in the editor: its action (fold, call or raise) is chosen when it is added.</summary>
    public class BlindsVsStealCellContentViewModel : ViewModelBase<BlindsVsStealCellContent>
    {
        public BlindsVsStealCellContentViewModel(BlindsVsStealCellContent model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        /// <summary>
        /// Nothing here is edited, so there is nothing to copy in.
        /// </summary>
        public override void SetModel(BlindsVsStealCellContent model)
        {
        }

        /// <summary>
        /// The model is returned unchanged, so the action chosen when the cell was added stays.
        /// </summary>
        public override BlindsVsStealCellContent GetModel(BlindsVsStealCellContent model)
        {
            return model;
        }
    }
}
