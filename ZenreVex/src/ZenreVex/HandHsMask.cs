/*
 * Groups hand-value and board masks for flop, turn and river, plus a preflop cards mask.
 */
using ZenreVex.Model;

namespace ZenreVex
{
  public class HandHsMask
  {
    public HandValues FlopHandValueMask;
    public HandValues TurnHandValueMask;
    public HandValues RiverHandValueMask;

    public FlopBoard FlopBoardMask;
    public TurnBoard TurnBoardMask;
    public RiverBoard RiverBoardMask;
    public int PreflopCardsMask;
  }
}
