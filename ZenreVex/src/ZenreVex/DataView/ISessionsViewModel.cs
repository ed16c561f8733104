using System;
using System.Threading.Tasks;

namespace ZenreVex.DataView
{
    /// <summary>A list of sessions (cash or tournaments) of the sessions window, loaded for the player shown.</summary>
    public interface ISessionsViewModel
    {
        /// <summary>
        /// Whether Load has already filled the list for the player shown.
        /// </summary>
        bool IsLoaded { get; set; }

        Task Load();
    }

    /// <summary>A session of a sessions list.</summary>
    public interface ISessionViewModel
    {
        DateTime DateStarts { get; }

        DateTime DateEnds { get; }
    }
}
