/*
 * Event data telling whether table stats mode is now activated.
 */
using System;

namespace ZenreVex.DataView
{
    public class TableStatsModeChangedEventArgs : EventArgs
    {
        public bool IsTableStatsModeActivated;
    }
}
