/*
 * Serves every table the same hands: the handle is ignored, a fixed PokerStars hand history file
 * under the current directory is parsed again on each call, and every table reports having hands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using ZenreVex.ParseAndProcess;


namespace ZenreVex.Import {
    public class HandsOnTableProviderDebug : IHandsOnTableProvider {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Hand> GetLastHandsOnTable(IntPtr tableHwnd) {
            return HandsFromFilesProvider.GetHandsFromFile(Environment.CurrentDirectory + @"\TestData\TestHandHistory\PokerStars\AutoImport\PS_NL100_EUR_SH_2013_8_3_2x7qlw_17.txt").ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasHandsOnTable(IntPtr tableHwnd) {
            return true;
        }
    }
}
