using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Common;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.Hud.Helpers
{
    /// <summary>
    /// <see cref="IFindTable"/>
    /// </summary>
    public class FindTableHelper : IFindTable
    {
        /// <summary>
        /// Tries the room's own window class first, then room-specific fallbacks, and returns
        /// IntPtr.Zero when no window title matches.
        /// </summary>
        public IntPtr FindTable(Hand hand)
        {
            if (hand.Room == Rooms.Pacific)
            {
                var pacHwnd = WinApiHelper.FindTablePacific(data => IsTableMatch(hand.TableName, hand.Room, data),
                    hand.Room.GetClassName());

                if (pacHwnd == IntPtr.Zero)
                {
                    // Pacific tables may also run in a Qt5 window, so the same title match is
                    // retried with that class.
                    pacHwnd = WinApiHelper.FindTablePacific(name => IsTableMatch(hand.TableName, hand.Room, name),
                        "Qt5QWindowIcon");
                }

                if (ConfigHudGeneral.I.EnableHudBasedOnConvertedHh)
                {
                    if (pacHwnd == IntPtr.Zero)
                    {
                        pacHwnd = WinApiHelper.FindTable(name => IsTableMatch(hand.TableName, hand.Room, name));
                    }
                }

                return pacHwnd;
            }

            var hwnd = WinApiHelper.FindTable(name => IsTableMatch(hand.TableName, hand.Room, name), hand.Room.GetClassName());

            if (hwnd != IntPtr.Zero) 
                return hwnd;

            if (hand.Room == Rooms.WinningPokerNetwork)
            {
                hwnd = WinApiHelper.FindTable(name => IsTableMatch(hand.TableName, hand.Room, name));
            }

            if (hand.Room == Rooms.IPoker)
            {
                hwnd = WinApiHelper.FindTable(name => IsTableMatch(hand.TableName, hand.Room, name), "Qt5QWindowIcon");
            }

            // The search with no class name is the last resort, used only for converted hand
            // histories and only when nothing matched yet.
            if (ConfigHudGeneral.I.EnableHudBasedOnConvertedHh && hwnd == IntPtr.Zero)
            {
                hwnd = WinApiHelper.FindTable(name => IsTableMatch(hand.TableName, hand.Room, name));
            }

            return hwnd;
        }

        /// <summary>
        /// A title matches only if it contains the table name with no digits right after it, so
        /// name "Table 7" rejects title "Table 71".
        /// </summary>
        public bool IsTableMatch(string tableName, Rooms room, string tableTitle)
        {
            var tabeTitleIndex = tableTitle.IndexOf(tableName, StringComparison.Ordinal);

            //такого быть не должно
            if (tabeTitleIndex == -1)
                return false;

            //для стар покера название стола и его номер идут слитно, поэтому для старпоке не нужна дальнейшая проверка
            if (room == Rooms.PokerStars)
            {
                return true;
            }

            var reader = new StringReader(tableTitle);
            reader.SkipTo(tabeTitleIndex + tableName.Length);
            var currentInt = reader.ReadIntFromCurrent(true);

            if (currentInt != null)
            {
                return false;
            }

            // A name ending in digits already carries the table number, so nothing after it
            // matters.
            if (tableName.EndsWithInteger())
                return true;

            reader = new StringReader(tableTitle).SkipTo(tabeTitleIndex + tableName.Length);

            //специфичный кейс для IPoker - в названии может быть больше чем просто [Name Номертабла] одно из таких добавлений [Pot-Limit Omaha 1-3] так вот нам нужен текущий тейбл и частота [Pot-Limit Omaha 1 касшь] а вовсе не [Pot-Limit Omaha 1 касшь 1-3]
            if (reader.Current != ' ') //часть с дальшейшей проверкой нужна только для промежуточного кейса tableName = 77, currentTableTitle=77 77/77 (2.5)
                return true;

            var frequentInt = reader.Skip(1).ReadIntFromCurrent(true);

            if (frequentInt >= 100) // частоты у нас всегда меньше 100 бб 
                return true;

            // A number under 100 after the space makes the title belong to a different table.
            if (frequentInt != null)
                return false;

            return true;
        }
    }
}
