using ZenreVex.ParseAndProcess;

namespace ZenreVex
{
    /// <summary>Told by FilterCheckHelper of each hand it checks and of the players the filter hits in it (cases) or could (opportunities).</summary>
    public interface IFilterCheckObserver
    {
        void OnHandProcessed(Hand hand);

        void OnCaseFound(Hand hand, string hitedPlayer);

        void OnOpportunitiyFound(Hand hand, string hitedPlayer);
    }
}
