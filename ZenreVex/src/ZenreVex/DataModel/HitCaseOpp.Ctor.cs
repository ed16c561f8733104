/*
 * Creates a HitCaseOpp either empty or with its hit, case and opportunity flags given.
 */
namespace ZenreVex.DataModel
{
    public partial class HitCaseOpp
    {
        public HitCaseOpp()
        {
        }

        public HitCaseOpp(bool hit, bool @case, bool opp)
        {
            Hit = hit;
            Case = @case;
            Opp = opp;
        }
    }
}
