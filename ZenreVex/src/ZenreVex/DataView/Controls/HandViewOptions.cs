/*
 * Holds two settable flags: assign a replayer, and show the date played.
 */
namespace ZenreVex.DataView.Controls
{
    public class HandViewOptions
    {
        public bool AssignReplayer { get; set; }
        public bool DisplayDatePlayed { get; set; }
    }
}
