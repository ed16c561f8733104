/*
 * Groups one parsed message with any messages of the same game that arrived before it, in that
 * order. The game number and table handle come from the first message, and the room comes from the
 * side software. Every derived property reads the first message, which the constructor always
 * adds, so Messages is never empty after construction. Both indexes are supplied by the caller and
 * appear only in the text output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public class DynamicMessagesSequence
    {
        public List<IDynamicMessageData> Messages;
        public int IndexOnTable;
        public int IndexOverall;
        public long GameNumber;
        public IntPtr TableHwnd;
        public SideSoftware SideSoftware;
        public Rooms Room;

        /// <summary>
        /// First() would throw on an empty list; the constructor makes sure at least one item
        /// exists.
        /// </summary>
        public DynamicMessageTypes Type => Messages.First().Type;
        public bool IsStarupMessage => Type == DynamicMessageTypes.StartHand;
        public IDynamicMessageData FirstMessage => Messages.First();
        public StartHandMessageData StartHandMessage => Messages.First() as StartHandMessageData;
        public string IndexString => string.Format("#{0} (#{1})", IndexOverall, IndexOnTable);
        /// <summary>
        /// True whenever at least one early message was added after the first.
        /// </summary>
        public bool ContainsEarlyActions => Messages.Count > 1;

        public DynamicMessagesSequence(IDynamicMessageData msg, List<IDynamicMessageData> earlyActions, SideSoftware sideSoftware, int indexOverall = 0, int indexOnTable = 0)
        {
            Messages = new List<IDynamicMessageData>();
            Messages.Add(msg);
            if (earlyActions?.Count > 0)
                Messages.AddRange(earlyActions);

            GameNumber = msg.GameNumber;
            TableHwnd = msg.TableHwnd;
            this.SideSoftware = sideSoftware;
            Room = sideSoftware.ToRoom();
            IndexOnTable = indexOnTable;
            IndexOverall = indexOverall;
        }

        public override string ToString()
        {
            // Three messages give "<first> + 3; #5 (#2)"; the count shown is the total, including
            // the first message.
            return string.Format("{0}{1}; #{2} (#{3})",
                Messages.FirstOrDefault(),
                Messages.Count > 1 ? " + " + Messages.Count : null,
                IndexOverall,
                IndexOnTable);
        }
    }
}
