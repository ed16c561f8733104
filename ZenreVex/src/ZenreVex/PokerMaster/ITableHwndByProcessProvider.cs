using System;

namespace ZenreVex.PokerMaster
{
    /// <summary>Finds the window of a poker table run by a process.</summary>
    public interface ITableHwndByProcessProvider
    {
        /// <summary>
        /// If this returns false, the mixed provider skips this provider in its first pass.
        /// </summary>
        bool CanProvide(int processId);

        /// <summary>The table's window, or IntPtr.Zero when none is found.</summary>
        IntPtr GetTableHwnd(int processId);
    }
}
