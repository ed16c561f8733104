using System.Linq;
using Common;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableViewModel
    {
        /// <summary>Each cell sets again the outlines its style constraints hold.</summary>
        public void ApplyStyleRestrictionsForAll()
        {
            // Runs over a copy of Cells, so a change to the collection does not break the loop.
            Cells.ToList().ForEach(cell => cell.ApplyStyleConstraints());
        }

        /// <summary>Mass clone needs a selected cell with a filter in it.</summary>
        private bool CanMassCloneExecute()
        {
            return GetSelectedFilterIds().Any();
        }
    }
}
