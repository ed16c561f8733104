using System.Collections.Generic;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Database
{
    /// <summary>The hands the user marked (kept as files in the marked hands folder).</summary>
    public interface IMarkedHandsProvider
    {
        IEnumerable<Hand> GetMarkedHands();

        bool IsHandMarked(Hand hand);

        /// <summary>
        /// Mark writes the hand's file and Unmark removes it.
        /// </summary>
        void Mark(Hand hand);

        void Unmark(Hand hand);
    }
}
