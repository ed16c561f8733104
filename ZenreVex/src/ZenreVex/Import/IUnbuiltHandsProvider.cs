/*
 * Tracks stored hand histories not yet built: it lists or counts them, optionally from a minimum
 * play date, marks one as built by id, reports whether any built or unbuilt hands exist, and has
 * Flush.
 */
using System;
using System.Collections.Generic;
using ZenreVex.Import.Entities;

namespace ZenreVex.Import
{
    public interface IUnbuiltHandsProvider
    {
        IEnumerable<HandHistoryFromDb> GetUnbuiltHands();

        IEnumerable<HandHistoryFromDb> GetUnbuiltHands(DateTime minDatePlayed);


        int GetUnbuiltHandsCount(DateTime minDatePlayed);

        int GetUnbuiltHandsCount();


        bool HasUnbuiltHands();

        void MarkHandAsBuilt(int hhId);

        void Flush();

        bool HasBuiltHands();
    }
}
