/*
 * Holds the selection state and grid position for preflop facing actions and preflop action rows
 * in a filter grid. The row model works like the postflop one: it expands the row's enum name into
 * full action words and into per-action view models, and flags the last of them.
 */
using System;
using System.Linq;

namespace ZenreVex.DataView
{
    public partial class PreflopActionFacingViewModel
    {
        public Poker.PreflopActionFacing Action { get; set; }
        public bool IsSelected { get; set; }
        public int GridRow { get; set; }
        public int GridColumn { get; set; }
    }

    public partial class PreflopActionRowViewModel : IFilterActionRowViewModel
    {
        public Poker.PreflopActionRows Row { get; set; }
        public int GridRow { get; set; }
        public int GridColumn { get; set; }
        public bool IsSelected { get; set; }

        public override string ToString()
        {
            return Poker.ActionRowsHelper.ActionStampToFullActionsString(Row.ToString());
        }

        public System.Collections.Generic.List<string> Actions
        {
            // Each space-separated word of the full action string becomes one entry.
            get { return new System.Collections.Generic.List<string>(ToString().Split(' ')); }
        }

        public System.Collections.Generic.List<ReportFilterActionViewModel> ActionViewModels
        {
            get
            {
                var list = Poker.ActionRowsHelper.ActionStampToActionTypes(Row.ToString()).Select(x => new ReportFilterActionViewModel { ActionType = x }).ToList();
                // Flags the final action; an empty result would throw here because the index would
                // be -1.
                list[list.Count - 1].IsLastAction = true;
                return list;
            }
        }
    }
}
