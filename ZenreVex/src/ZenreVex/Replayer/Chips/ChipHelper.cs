using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Replayer.Chips
{
    /// <summary>Lays an amount out in a theme's chips and the chips out in heaps, as the replayer draws bets and pots.</summary>
    public static class ChipHelper
    {
        /// <summary>
        /// Tolerance for comparing doubles. It keeps rounding from leaving an amount one chip
        /// short, for example 0.3 paid in 0.1 chips.
        /// </summary>
        private const double Epsilon = 1e-6;

        /// <summary>
        /// The chips that make up the amount, the largest first: as many of each chip as fit in what is left.
        /// An amount smaller than the smallest chip is shown by one smallest chip.
        /// </summary>
        public static List<ReplayerChip> GetChips(double amount, List<ReplayerChip> chips)
        {
            var result = new List<ReplayerChip>();
            if (chips == null || chips.Count == 0 || amount <= Epsilon)
                return result;

            // Chips worth zero or less are dropped. Such a chip would never reduce the rest, and
            // the loop below would not end.
            var sorted = chips.Where(x => x.Value > Epsilon).OrderByDescending(x => x.Value).ToList();
            if (sorted.Count == 0)
                return result;

            double rest = amount;
            foreach (ReplayerChip chip in sorted)
            {
                // For example, 37 with chips 25, 5 and 1 gives 25, 5, 5, 1, 1.
                while (rest + Epsilon >= chip.Value)
                {
                    result.Add(chip);
                    rest -= chip.Value;
                }
            }

            // Only when no chip fit at all: 0.5 with chips 1 and 5 gives one chip of 1. A
            // remainder left after other chips is not shown.
            if (rest > Epsilon && result.Count == 0)
                result.Add(sorted.Last());

            return result;
        }

        /// <summary>
        /// The chips in heaps of one value each, a heap holding at most maxChipsInHeap chips (more of a value start
        /// another heap), the heaps of the largest chips first, at most maxHeaps heaps.
        /// </summary>
        public static List<List<ReplayerChip>> GetChipHeaps(List<ReplayerChip> chips, int maxHeaps, int maxChipsInHeap)
        {
            var heaps = new List<List<ReplayerChip>>();
            if (chips == null)
                return heaps;

            // For example, seven chips of 5 with maxChipsInHeap 3 give heaps of 3, 3 and 1. A
            // limit of zero or less means no limit.
            foreach (var group in chips.GroupBy(x => x.Value).OrderByDescending(x => x.Key))
            {
                List<ReplayerChip> heap = null;
                foreach (ReplayerChip chip in group)
                {
                    if (heap == null || (maxChipsInHeap > 0 && heap.Count >= maxChipsInHeap))
                    {
                        heap = new List<ReplayerChip>();
                        heaps.Add(heap);
                    }
                    heap.Add(chip);
                }
            }

            // Cutting drops the heaps at the end, which hold the smallest chips.
            if (maxHeaps > 0 && heaps.Count > maxHeaps)
                heaps.RemoveRange(maxHeaps, heaps.Count - maxHeaps);

            return heaps;
        }
    }
}
