/*
 * Collects hands per poker table window handle, newest first, and answers which hands a table has.
 * AddHand accepts only hands with a hero while auto import is running. It fills in a missing table
 * handle through the IFindTable service from Workflow and drops hands whose table still cannot be
 * found. The read methods take the same lock as AddHand.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

using Common;
using Common.MethodBoundaryAspect.Fody.Attributes;

using ZenreVex.Hud;
using ZenreVex.ParseAndProcess;


namespace ZenreVex.Import {
    public partial class HandsOnTableProvider : IHandsOnTableProvider {

        /// <summary>
        /// Словарь с ключем handle до стола и колекцией рук
        /// </summary>
        private Dictionary<IntPtr, List<Hand>> lastHandsTables;

        private object lockObj;


        /// <summary>
        /// Сервис для поиска стола
        /// </summary>
        private IFindTable findTable => findTableService ?? (findTableService = Workflow.Get<IFindTable>());

        /// <summary>
        /// Null until findTable is first read, then holds the service taken from Workflow.
        /// </summary>
        private IFindTable findTableService;

        /// <summary>
        /// Добавление руки в список
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddHand([ValidatedNotNull] Hand hand) {
            if (!hand.HasHero) {
                return;
            }

            lock (lockObj) {
                if (!AutoImportWorker.IsStarted) {
                    return;
                }

                if (hand.TableHwnd == IntPtr.Zero) {
                    // Looked up only when the hand carries no handle; IntPtr.Zero means not found,
                    // and the hand is then skipped below.
                    hand.TableHwnd = findTable.FindTable(hand);
                }

                if (hand.TableHwnd != IntPtr.Zero) {
                    lastHandsTables.AddOrInsertToList(hand.TableHwnd, 0, hand);
                }
            }
        }

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Hand> GetLastHandsOnTable(IntPtr tableHwnd) {
            lock (lockObj) {
                return lastHandsTables.GetValue(tableHwnd);
            }
        }

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasHandsOnTable(IntPtr tableHwnd) {
            lock (lockObj) {
                return lastHandsTables.ContainsKey(tableHwnd);
            }
        }
    }
}
