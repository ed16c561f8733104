/*
 * Converts a live hand state into a hand-history text string.
 */
namespace ZenreVex.Live
{
    public interface ILiveHhConverter
    {
        string Convert(HandStateLive handState);
    }
}
