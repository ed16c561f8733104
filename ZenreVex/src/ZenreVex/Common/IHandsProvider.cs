using ZenreVex.ParseAndProcess;

namespace ZenreVex.Common
{
    /// <summary>Gives a hand by its id in the database.</summary>
    public interface IHandsProvider
    {
        /// <summary>
        /// Takes the id of the hand in the database, not its game number.
        /// </summary>
        Hand GetHand(int idInDatase);
    }
}
