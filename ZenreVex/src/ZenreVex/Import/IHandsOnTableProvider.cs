/*
 * Gives the recent hands at a table window, and whether that table has any hands.
 */
using System;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public interface IHandsOnTableProvider
    {
        List<Hand> GetLastHandsOnTable(IntPtr tableHwnd);
        bool HasHandsOnTable(IntPtr tableHwnd);
    }
}
