namespace ZenreVex
{
    /// <summary>
    /// Draws of the hero's cards with the board: flush draw, backdoor flush draw, ace-high in the flush draw,
    /// open-ended straight draw, gutshot and the gutshot's out (rank of the card that completes it).
    /// </summary>
    public class DrawEvaluationResult
    {
        /// <summary>
        /// Draw flags and the gutshot out are set by an IDrawEvaluate implementation.
        /// </summary>
        public bool FlushDraw;
        public bool Backdoor;
        public bool AhighInFDro;
        public bool StraightDraw;
        public bool Gutshot;
        public int GutshotOut;
    }

    /// <summary>
    /// Evaluate takes no arguments, so implementations work from state they already hold.
    /// </summary>
    public interface IDrawEvaluate
    {
        DrawEvaluationResult Evaluate();
    }
}
