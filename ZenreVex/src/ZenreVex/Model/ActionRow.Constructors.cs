using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    public partial class ActionRow
    {
        public ActionRow()
        {
            Actions = new List<ActionInFilter>();
        }

        /// <summary>A row of the given actions, in their order.</summary>
        public ActionRow(IEnumerable<ActionInFilter> actions)
        {
            // ToList copies, so later changes to the source sequence do not reach the row.
            Actions = actions.ToList();
        }
    }

    public partial class StreetFilterOptions
    {
        public StreetFilterOptions()
        {
            ActionRows = new List<ActionRow>();
        }

        /// <summary>The options of the street with a row for each list of actions given.</summary>
        public StreetFilterOptions(Streets street, params List<ActionInFilter>[] actionRows) : this()
        {
            Street = street;
            // this() has already created ActionRows. Each list becomes its own copied row, in
            // argument order.
            foreach (var actions in actionRows)
                ActionRows.Add(new ActionRow(actions));
        }
    }
}
