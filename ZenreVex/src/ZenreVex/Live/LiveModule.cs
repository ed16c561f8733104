using Common;
using ZenreVex.Config;
using ZenreVex.Poker;
using JalriVo.LiveActions;

namespace ZenreVex.Live
{
    /// <summary>
    /// The live hands' part of the start (after the PokerMaster licence is read): the converters of the hands read
    /// live from a table (to a hand, to a PokerStars hand history) and the saving of their histories to files.
    /// </summary>
    public class LiveModule
    {
        /// <summary>
        /// Each converter is registered as one shared instance. The saving directory is read from
        /// the config once, when this runs at the end of loading.
        /// </summary>
        public void Initialize()
        {
            Workflow.RegisterInstance<ILiveHandActionsConverter>(new LiveActionsToHandConverter());
            Workflow.RegisterInstance<ILiveHhConverter>(new PokerStarsLiveHhConverter());
            Workflow.RegisterInstance<ILiveHandsSaver>(new LiveHhSaver
            {
                Directory = ConfigRooms.I.GetLiveHandsSavingDirectory(Rooms.PokerMaster)
            });
        }
    }
}
