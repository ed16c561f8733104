using JalriVo.LiveActions;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Live
{
    /// <summary>
    /// Makes a hand from the actions of a hand read live from a table.
    /// </summary>
    public interface ILiveHandActionsConverter
    {
        /// <summary>
        /// LiveModule registers LiveActionsToHandConverter for this.
        /// </summary>
        Hand Convert(LiveHandActions liveHandActions);
    }
}
