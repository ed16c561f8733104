/*
 * Holds the hand IDs drawn in one preflop diagram cell, its number, and an optional raise-cell
 * flag.
 */
using System.Collections.Generic;

namespace ZenreVex.DataView
{
	public class PreflopDiagramCellDrawnElement
	{
		public List<int> HandsIds;
		public bool? IsRaiseCell;
		public int CellNmb;

		public PreflopDiagramCellDrawnElement(List<int> handsIds, bool? isRaiseCell, int cellNmb)
		{
			this.HandsIds = handsIds;
			this.IsRaiseCell = isRaiseCell;
			this.CellNmb = cellNmb;
		}
	}
}
