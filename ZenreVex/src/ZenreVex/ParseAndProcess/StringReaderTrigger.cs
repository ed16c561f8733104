/*
 * Finds TriggerString in a stream of characters fed in one at a time and runs Action once, on the
 * first full match. The caller sets the public fields; StateLength counts how many characters have
 * matched so far.
 */
using System;


namespace ZenreVex.ParseAndProcess
{

    public class StringReaderTrigger
    {
        public int StateLength;
        public string TriggerString;
        public char FirstChar;
        public bool _isInInitialState;
        public Action Action;

        private bool isAlreadyActed = false;

        public bool OnReaded(char c)
        {
            if (_isInInitialState)
            {
                if (c != FirstChar) return false;
                if (isAlreadyActed) return false;

                // A one-character trigger fires as soon as its first character arrives.
                if (TriggerString.Length == 1)
                {
                    isAlreadyActed = true;
                    _isInInitialState = false;
                    Action.Invoke();
                    return true;
                }
                // The first character has matched, so the next one is compared with
                // TriggerString[1].
                StateLength++;
                _isInInitialState = false;
                return false;
            }

            if (isAlreadyActed) return false;

            // On a mismatch the count goes back to 0, so the next character is compared with
            // TriggerString[0]. The mismatched character is not tried as a new start.
            if (TriggerString[StateLength] != c)
            {
                StateLength = 0;
                return false;
            }

            // For "abc": 'a' makes 1, 'b' makes 2, and 'c' makes 3, which equals the length, so it
            // fires.
            StateLength++;
            if (StateLength != TriggerString.Length)
            {
                _isInInitialState = false;
                return false;
            }

            isAlreadyActed = true;
            Action.Invoke();
            return true;
        }

        public void ClearState()
        {
            // Only the partial match is cleared. A trigger that has already fired stays spent.
            StateLength = 0;
        }
    }


}
