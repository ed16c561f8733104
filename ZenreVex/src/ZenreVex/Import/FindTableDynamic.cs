/*
 * Maps game numbers to table window handles taken from processed dynamic messages. FindTable
 * answers from that map and falls back to a FindTableHelper search when the game is not there.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using Common;

using ZenreVex.Hud;
using ZenreVex.Hud.Helpers;
using ZenreVex.ParseAndProcess;
using ZenreVex.Common;


namespace ZenreVex.Import {
    public partial class FindTableDynamic : IFindTable {

        /// <summary>
        /// Also serves as the lock for both methods.
        /// </summary>
        private ExpirableDictionary<long, IntPtr> expirableFoundTables;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDynamicMessagesSequenceProcessed(DynamicHandData msg) {

            lock (expirableFoundTables) {
                // Messages from these two caption sources are not recorded, so their hands always
                // go through the fallback search.
                if (msg.SideSoftware == SideSoftware.FullTiltCaption || msg.SideSoftware == SideSoftware.PacificCaption)
                    return;
                expirableFoundTables.Add(msg.GameNumber, msg.TableHwnd);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IntPtr FindTable(Hand hand) {

            lock (expirableFoundTables) {
                if (!expirableFoundTables.TryGetValue(hand.GameNumber, out IntPtr result)) {
                    return new FindTableHelper().FindTable(hand);
                }

                return result;
            }
        }
    }
}
