namespace ZenreVex.Live
{
    /// <summary>
    /// The cards on the board of a live hand; null until the flop is dealt.
    /// </summary>
    public class BoardStateLive
    {
        public Board Board;
    }
}
