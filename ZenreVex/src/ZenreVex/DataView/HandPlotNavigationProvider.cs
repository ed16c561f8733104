/*
 * Steps forward and back through an in-memory list of hands with a cursor index that starts where
 * the constructor puts it. HasNextHand and HasPreviousHand report whether a step would stay inside
 * the list. NextHand checks first and throws when already at the last hand.
 */
using System;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public class HandPlotNavigationProvider : IHandPlotNavigationProvider
    {
        private readonly List<Hand> _hands;

        private int _currentIndex;

        public HandPlotNavigationProvider(List<Hand> hands, int currentIndex)
        {
            _hands = hands;
            _currentIndex = currentIndex;
        }

        public Hand NextHand()
        {
            if (!HasNextHand())
                throw new InvalidOperationException("No next hand");

            // The cursor moves before the read, so the hand returned is the one at the new
            // position.
            _currentIndex++;
            return _hands[_currentIndex];
        }

        public Hand PreviousHand()
        {
            _currentIndex--;
            return _hands[_currentIndex];
        }

        public bool HasNextHand()
        {
            // With 3 hands and the cursor at 1, 1 + 1 < 3 is true. At 2 it is false.
            return _currentIndex + 1 < _hands.Count;
        }

        public bool HasPreviousHand()
        {
            return _currentIndex > 0;
        }
    }
}
