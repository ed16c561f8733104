using System;
using System.Collections.Generic;
using Common;
using static Common.Workflow;
using ZenreVex.Database;
using ZenreVex.Import;

namespace ZenreVex.Hud
{
    public partial class HudManager
    {
        /// <summary>
        /// The HUDs of the open tables, one TableHudManager per table window; it follows the hands auto-imported and
        /// keeps the places the user moves HUD items, menus and showdown views to (ConfigHudDeltas).
        /// </summary>
        public HudManager(IFindTable findTable)
        {
            _findTable = findTable;
            // Keyed by the table window handle; GetTableHudManager adds an entry on a table's
            // first hand and OnTableClosed removes it.
            TableHudManagers = new Dictionary<IntPtr, TableHudManager>();
            _regHelper = Workflow.Get<IRegHelper>();
            tablesPsdCache = Workflow.Get<TablesPsdCache>();

            EventAggregator.GetEvent<HandAutoImported>().Subscribe(HandleHandAutoImported);
            // Each of these moved events shifts the stored delta in ConfigHudDeltas and saves it
            // at once.
            EventAggregator.GetEvent<StatPageItemMovedInHud>().Subscribe(HandleStatPageItemMovedInHud);
            EventAggregator.GetEvent<HudMenuMoved>().Subscribe(HandleHudMenuMoved);
            EventAggregator.GetEvent<ShowdownSeatViewMoved>().Subscribe(HandleShowdownSeatViewMoved);
            EventAggregator.GetEvent<ShowdownBoardViewMoved>().Subscribe(HandleShowdownBoardViewMoved);
        }
    }
}
