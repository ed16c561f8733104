using System;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Messgava with poker action in the game. Posting, betting, etc.
    /// </summary>
    public class ActionMessageData : IDynamicMessageData
    {
        //devdoc: IDynamicMessageData, all messages from packets, based on IpcMessageData, need this
        public DynamicMessageTypes Type { get; set; }
        //devdoc: IDynamicMessageData, all messages from packets, based on IpcMessageData, need this
        public long GameNumber { get; set; }
        //devdoc: IDynamicMessageData, all messages from packets, based on IpcMessageData, need this
        public IntPtr TableHwnd { get; set; }
        //devdoc: IDynamicMessageData, all messages from packets, based on IpcMessageData, need this
        public string OriginalMessage { get; set; }



        public string Nickname;
        public ActionTypes ActionType;
        public double BetAmount;

        /// <summary>
        /// Semicolons separate game number, window handle and the action part, which is
        /// space-separated; Type and OriginalMessage are left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0};{1};{2} {3} {4}", this.GameNumber, this.TableHwnd, this.Nickname, this.ActionType, this.BetAmount);
        }
    }
}
