using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public partial class GameTypeOptionViewModel
    {
        /// <summary>A game type of the settings with the popup and HUD profiles it uses, chosen among the profiles saved.</summary>
        public GameTypeOptionViewModel(GameTypeOption model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
            AvailablePopups = Workflow.Get<Repository<PopupProfile>>().ListObjects.ToObservableCollection();
            AvailableHuds = Workflow.Get<Repository<HudProfile>>().ListObjects.ToObservableCollection();
        }
    }
}
