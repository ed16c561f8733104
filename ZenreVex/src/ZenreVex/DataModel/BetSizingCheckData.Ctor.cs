using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    public partial class BetSizingCheckData
    {
        /// <summary>Whether the hand hit the bet sizing option (its short id) as a case and as an opportunity.</summary>
        public BetSizingCheckData(int id, bool @case, bool opp, BetSizingOption betSizingOption)
        {
            // Values are stored as given. BetSizingDataSet.Increment counts a case only together
            // with its opportunity.
            Id = id;
            Case = @case;
            Opp = opp;
            BetSizingOption = betSizingOption;
        }
    }
}
