/*
 * Holds the whole preflop diagram as a list of cells keyed by cell number, plus a running total of
 * hands. AddHand routes each hand into its cell and creates the cell on first use.
 */
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    //вся Diagram у всех выбранных фильтров и ее методы
    [ProtoContract]
    public class PreflopDiagramData
    {
        [ProtoMember(1)]
        public List<PreflopDiagramCellData> ListCellData { get; set; }

        [ProtoMember(2)]
        public int TotalHands { get; set; }

        //Empty if no hand is loaded
        public bool IsEmpty()
        {
            return TotalHands == 0;
        }

        public void AddHand(PocketCards cards, int handId, bool insert)
        {
            int cellNmb = cards.GetPreflopCellNmb();
            PreflopDiagramCellData cell = ListCellData.SingleOrDefault(d => d.CellNmb == cellNmb);
            if (cell == null)
            {
                cell = new PreflopDiagramCellData { CellNmb = cellNmb, ListAvailableHandsId = new List<int>() };
                ListCellData.Add(cell);
            }

            // A hand already present in the cell is logged and rejected with an exception before
            // any count changes. When insert is true, a new id goes at the front of the list
            // instead of the end.
            if (!cell.ListAvailableHandsId.Contains(handId))
            {
                if (!insert)
                {
                    cell.ListAvailableHandsId.Add(handId);
                }
                else
                {
                    cell.ListAvailableHandsId.Insert(0, handId);
                }
            }
            else
            {
                global::Common.Logger.Main.LogError("trying to add duplicate hand into PreflopDiagramData");
                throw new System.DuplicateWaitObjectException();
            }

            // Each successful add raises both the cell count and the total by one.
            cell.HandsCount++;
            TotalHands++;
        }

    }
}
