using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// One board-card event of a hand. Street and NewBoardCards come from the parser's Deal
    /// message; the other members are the ones every dynamic message carries.
    /// </summary>
    public class DealMessageData:IDynamicMessageData
    {
        //devdoc: IDynamicMessageData, all messages from packets, based on IpcMessageData, need this
        public DynamicMessageTypes Type { get; set; }
        //devdoc: IDynamicMessageData, all messages from packets, based on IpcMessageData, need this
        public long GameNumber { get; set; }
        //devdoc: IDynamicMessageData, all messages from packets, based on IpcMessageData, need this
        public IntPtr TableHwnd { get; set; }
        //devdoc: IDynamicMessageData, all messages from packets, based on IpcMessageData, need this
        public string OriginalMessage { get; set; }



        public Streets Street;
        /// <summary>
        /// Starts empty and is never null here. It stays empty when no cards are read for the
        /// street.
        /// </summary>
        public List<Card> NewBoardCards = new List<Card>();

        public override string ToString()
        {
            // The ?. only matters if someone sets the list to null.
            return string.Format("Deal, {0}, {1}, {2}:{3}", this.GameNumber, this.TableHwnd, this.Street, this.NewBoardCards?.AggregateToStr(x => x.ToString()));
        }
    }
}
