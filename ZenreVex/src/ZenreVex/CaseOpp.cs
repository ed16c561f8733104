/*
 * Pairs two flags, Case and Opp, in a small value type that prints both.
 */
namespace ZenreVex
{
  public struct CaseOpp
  {
    public bool Case;
    public bool Opp;

    public CaseOpp(bool @case, bool opp)
    {
      Case = @case;
      Opp = opp;
    }

    public override string ToString()
    {
      return string.Format("Case={0}; Opp={1}", Case, Opp);
    }
  }
}
