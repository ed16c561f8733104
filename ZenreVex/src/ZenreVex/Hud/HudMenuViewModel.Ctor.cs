using System;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.Hud
{
    public partial class HudMenuViewModel
    {
        /// <summary>The HUD's menu over a table: popups off, HUD locked (the settings), the switch of game type and HUD profile.</summary>
        public HudMenuViewModel(GameTypeOption gameType, int hudProfileId, ISwitchProfileDialogObserver observer, IntPtr tableHwnd)
        {
            TableHwnd = tableHwnd;
            // Both flags start from ConfigHudGeneral; the setters write changes back to the same
            // config.
            m_IsPopupsDisabled = ConfigHudGeneral.I.DisablePopups;
            m_IsHudLocked = ConfigHudGeneral.I.IsHudLocked;
            SwitchDialog = new SwitchGametypeProfileDialogViewModel<HudProfile>(gameType, hudProfileId, observer);
        }
    }
}
