/*
 * Wraps a condition and a callback so that the callback runs on the first Check that finds the
 * condition true. After that, Check returns false without evaluating the condition.
 */
using System;


namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// Класс обращается к фильтру и вызывает Action
    /// только один раз, при первом положительном ответе.
    /// </summary>
    public class ParseTrigger : IParseTrigger
    {
        private readonly Func<bool> check;
        private readonly Action onTriggered;
        private bool reseted;

        public ParseTrigger(Func<bool> check, Action onTriggered)
        {
            this.check = check;
            this.onTriggered = onTriggered;
        }

        #region Implementation of IParseTrigger

        public bool Check()
        {
            if (reseted)
                return false;

            if (check())
            {
                // The flag is set before the callback runs, so a Check made from inside the
                // callback returns false.
                reseted = true;
                onTriggered.Invoke();
                return true;
            }

            return false;
        }

        #endregion
    }
}
