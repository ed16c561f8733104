using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// View model that tells when the user changed it (font, border, background options...)
    /// </summary>
    public interface IHasChangedEvent<T>
    {
        /// <summary>
        /// Passes the changed view model itself to the handlers.
        /// </summary>
        event Action<T> Changed;
    }
}
