/*
 * Maps a parsed hand to the window handle of its table.
 */
using ZenreVex.ParseAndProcess;
using System;

namespace ZenreVex.Hud
{
    public interface IFindTable
    {
        IntPtr FindTable(Hand hand);
    }
}
