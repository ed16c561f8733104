/*
 * View model for one postflop action row in a filter grid. It turns the row's enum name into full
 * action words for display, and into one view model per action with the last one flagged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class PostflopActionRowViewModel : IFilterActionRowViewModel
    {
        public PostflopActionRows Row { get; set; }
        public int GridRow { get; set; }
        public int GridColumn { get; set; }
        public bool IsSelected { get; set; }

        public override string ToString()
        {
            return ActionRowsHelper.ActionStampToFullActionsString(Row.ToString());
        }

        public List<string> Actions
        {
            // Splits on single spaces, so each word of the full action string becomes its own
            // entry.
            get { return new List<string>(ToString().Split(' ')); }
        }

        public List<ReportFilterActionViewModel> ActionViewModels
        {
            get
            {
                var list = ActionRowsHelper.ActionStampToActionTypes(Row.ToString())
                    .Select(x => new ReportFilterActionViewModel { ActionType = x }).ToList();
                // Marks only the final action; an empty action list would make this index -1 and
                // throw.
                list[list.Count - 1].IsLastAction = true;
                return list;
            }
        }

        public string ContentTextBlock
        {
            get
            {
                // Joins the action words with " | " between them.
                return Actions.AggregateToStr(" | ");
            }
        }
    }

    /// <summary>
    /// One action in a filter row, with a flag for whether it ends the row.
    /// </summary>
    public class ReportFilterActionViewModel
    {
        public bool IsLastAction { get; set; }
        public ActionTypes ActionType { get; set; }
    }
}
