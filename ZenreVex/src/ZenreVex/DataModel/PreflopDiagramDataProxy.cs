using System.Collections.Generic;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Hands of a preflop diagram by cell (0..168 of the 13x13 grid), those the player raised apart from those he called
    /// </summary>
    public class PreflopDiagramDataProxy
    {
        public Dictionary<byte, List<int>> CallHands = new Dictionary<byte, List<int>>();
        public Dictionary<byte, List<int>> RaiseHands = new Dictionary<byte, List<int>>();

        public void AddHand(bool isRaise, byte cellNmb, int handId)
        {
            // A cell's list is created with its first hand, and hands keep their arrival order.
            var hands = isRaise ? RaiseHands : CallHands;
            if (!hands.TryGetValue(cellNmb, out var list))
                hands.Add(cellNmb, list = new List<int>());
            list.Add(handId);
        }

        /// <summary>
        /// Ids of the hands of the cell, called (call = true) or raised; empty if none
        /// </summary>
        public List<int> GetHands(bool call, byte cellNmb)
        {
            // The empty list is not stored: adding to it changes nothing here.
            return (call ? CallHands : RaiseHands).TryGetValue(cellNmb, out var list) ? list : new List<int>();
        }
    }
}
