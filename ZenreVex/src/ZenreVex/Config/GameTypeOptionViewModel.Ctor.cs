/*
 * Edits one game type's options and keeps its lists of popup and HUD profiles in step with the
 * profiles elsewhere in the program. The lists are filled once when the view model is built, and
 * are later updated by handlers subscribed to profile events.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public partial class GameTypeOptionViewModel
    {
        /// <summary>A game type's options; the popup and HUD profiles to choose from follow the profiles as they are
        /// created, cloned, deleted and saved.</summary>
        public GameTypeOptionViewModel(GameTypeOption model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
            // Filled before the subscriptions, so later changes are applied by the handlers on top
            // of a complete list.
            RefreshAvailablePopups();
            RefreshAvailableHuds();
            // Each profile type has four handlers, one each for create, clone, delete and save;
            // each instance subscribes its own handlers.
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<PopupProfile>>().Subscribe(OnPopupProfileAdded);
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<PopupProfile>>().Subscribe(OnPopupProfilesCloned);
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<PopupProfile>>().Subscribe(OnPopupProfileRemoved);
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<PopupProfile>>().Subscribe(OnPopupProfileUpdated);
            Workflow.EventAggregator.GetEvent<MultiEntityCreated<HudProfile>>().Subscribe(OnHudProfileAdded);
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<HudProfile>>().Subscribe(OnHudProfilesCloned);
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<HudProfile>>().Subscribe(OnHudProfileRemoved);
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<HudProfile>>().Subscribe(OnHudProfileUpdated);
        }
    }
}
