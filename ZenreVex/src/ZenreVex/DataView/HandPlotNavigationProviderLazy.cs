/*
 * Navigates through a list of hand ids and loads each hand from an IHandsProvider only when the
 * cursor lands on it, so full hands are not held up front. The constructor rejects null arguments
 * and a starting index at or past the end of the id list. Both step methods check the matching Has
 * method and throw InvalidOperationException instead of moving out of range.
 */
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using System;
using System.Collections.Generic;

namespace ZenreVex.DataView
{
    public class HandPlotNavigationProviderLazy : IHandPlotNavigationProvider
    {
        private readonly IHandsProvider _handsProvider;
        private readonly List<int> _handsIds;
        private int _currentIndex;

        public HandPlotNavigationProviderLazy(List<int> handsIds, int currentIndex, IHandsProvider handsProvider)
        {
            if(handsProvider == null)
                throw new ArgumentNullException("handsProvider");

            if (handsIds == null)
                throw new ArgumentNullException("handsIds");

            // For 4 ids, index 4 is rejected and index 3 is accepted.
            if (currentIndex >= handsIds.Count)
                throw new InvalidOperationException(string.Format("CurrentIndex = {0} can't exceed handsIds (Count = {1}) length.", currentIndex, handsIds.Count));

            _handsIds = handsIds;
            _currentIndex = currentIndex;
            _handsProvider = handsProvider;
        }

        public Hand NextHand()
        {
            if (!HasNextHand())
                throw new InvalidOperationException("No next hand");

            // Incrementing before the lookup means the provider is asked for the id at the new
            // position, not the old one.
            _currentIndex++;
            return _handsProvider.GetHand(_handsIds[_currentIndex]);
        }

        public Hand PreviousHand()
        {
            if(!HasPreviousHand())
                throw new InvalidOperationException("No previous hand");

            _currentIndex--;
            return _handsProvider.GetHand(_handsIds[_currentIndex]);
        }

        public bool HasNextHand()
        {
            // With ids [7, 9] and the cursor at 0, 0 + 1 < 2 is true. After one step it is false.
            return _currentIndex + 1 < _handsIds.Count;
        }

        public bool HasPreviousHand()
        {
            return _currentIndex > 0;
        }
    }
}
