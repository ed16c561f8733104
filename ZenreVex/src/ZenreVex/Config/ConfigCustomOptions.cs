/*
 * Holds a serializable settings object with an optional start and end date, reached through one
 * lazily created static instance.
 */
using System;
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Config
{
    [Serializable]
    public class ConfigCustomOptions : SingleFileObject<ConfigCustomOptions>
    {
        private static ConfigCustomOptions _instance;
        /// <summary>
        /// The first read builds the object and calls the inherited Load, whose result is stored in
        /// _instance. Later reads return that stored object without loading again.
        /// </summary>
        public static ConfigCustomOptions I
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _instance ?? (_instance = new ConfigCustomOptions().Load()); }
        }

        /// <summary>
        /// Both bounds are nullable, so either end of the range can be left unset.
        /// </summary>
        private DateTime? _iPokerAmountWonExcludesReturnedBetStartDate;
        private DateTime? _iPokerAmountWonExcludesReturnedBetEndDate;

        public DateTime? IPokerAmountWonExcludesReturnedBetStartDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _iPokerAmountWonExcludesReturnedBetStartDate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _iPokerAmountWonExcludesReturnedBetStartDate = value; }
        }

        public DateTime? IPokerAmountWonExcludesReturnedBetEndDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _iPokerAmountWonExcludesReturnedBetEndDate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _iPokerAmountWonExcludesReturnedBetEndDate = value; }
        }
    }
}
