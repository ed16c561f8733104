/*
 * Keeps marked hands as text files, one per hand, in a folder per room under the marked-hands
 * directory, and mirrors their game numbers in an in-memory set. Load fills the set once from file
 * names, Mark and Unmark change the file, publish an event and update the set, and IsHandMarked
 * answers from the set alone. GetMarkedHands instead rereads and parses every file, so it reflects
 * the disk rather than the set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using static Common.Workflow;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using static Common.DirectoryHelper;
using static Common.FileHelper;
using static Common.StringExtensions;
using static Common.LinqExtensions;
using ZenreVex.MarkedHands;
using ZenreVex.Model;

namespace ZenreVex.Database
{
    public class MarkedHandsProvider : IMarkedHandsProvider
    {
        /// <summary>
        /// Serializes the file writes, deletes and directory reads in Mark, Unmark and
        /// GetMarkedHands; Load and IsHandMarked do not take it.
        /// </summary>
        private readonly object locker = new object();
        private readonly HashSet<long> _setMarkedHandIds = new HashSet<long>();
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkedHandsProvider Load()
        {
            if (Directory.Exists(PathsProvider.MarkedHandsDir))
            {
                Directory
                    .GetFiles(PathsProvider.MarkedHandsDir, "*", SearchOption.AllDirectories)
                    .ForEach(p =>
                    {
                        long handId;
                        // A name such as 12345.txt yields id 12345; files whose remaining name is
                        // not a number are skipped, and equal ids from different room folders
                        // collapse into one entry.
                        if (long.TryParse(new FileInfo(p).Name.Remove(".txt"), out handId))
                            _setMarkedHandIds.Add(handId);
                    });
            }

            return this;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Hand> GetMarkedHands()
        {
            lock (locker)
            {
                if (Directory.Exists(PathsProvider.MarkedHandsDir))
                {
                    var hands = HandsFromFilesProvider.GetHandsFromDirectory(PathsProvider.MarkedHandsDir).NotNull().ToList<Hand>();
                    hands.SortBy(x => DateTime.Now - x.DatePlayed);
                    return hands;
                }
                else
                {
                    return Enumerable.Empty<Hand>();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Unmark(Hand hand)
        {
            lock (locker)
            {
                RemoveIfExists(GetHandFilePath(hand.GameNumber, hand.Room));
                EventAggregator.GetEvent<HandUnmarked>().Publish(hand);

                // The file is removed first, so a later Load will not bring this id back.
                _setMarkedHandIds.Remove(hand.GameNumber);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Mark(Hand hand)
        {
            if (hand == null)
                throw new ArgumentNullException(nameof(hand));
            
            lock (locker)
            {
                CreateIfNotExists(GetHandDir(hand.Room));
                // Overwrites any existing file for the same game number and room with the hand's
                // raw history text.
                File.WriteAllText(GetHandFilePath(hand.GameNumber, hand.Room), hand.HHString);
                EventAggregator.GetEvent<HandMarked>().Publish(hand);
                _setMarkedHandIds.Add(hand.GameNumber);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsHandMarked(Hand hand)
        {
            return _setMarkedHandIds.Contains(hand.GameNumber);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetHandFilePath(long handId, Rooms room)
        {
            // For game number 12345 the path is the marked-hands directory, then the room as text,
            // then 12345.txt, joined with backslashes.
            return GetHandDir(room) + "\\" + handId + ".txt";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetHandDir(Rooms room)
        {
            return PathsProvider.MarkedHandsDir + "\\" + room;
        }
    }
}
