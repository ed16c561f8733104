using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// Dialog view model that tells the options the user changed
    /// </summary>
    public interface IHaveChangedNotification<T>
    {
        /// <summary>
        /// Gives the changed options to each subscriber.
        /// </summary>
        event Action<T> Changed;
    }
}
