/*
 * Pairs a player with cash and tournament winnings and reports their combined hand count. It can
 * also merge another instance's winnings into this one.
 */
using ZenreVex.DataModel;
using ZenreVex.Poker;
using System.Runtime.CompilerServices;

namespace ZenreVex.Database
{
  public class PlayerHandsData
  {
    private NicknameRoom player;
    private PlayerWinningsSummary winningsSummary;

    public NicknameRoom Player
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.player;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.player = value;
      }
    }

    public int HandsCount
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        // WinningsSummary must be set before this is read. For example, 120 cash hands plus 30
        // tournament hands gives 150.
        return this.WinningsSummary.CashWinData.HandsCount + this.WinningsSummary.TournamentsWinData.HandsCount;
      }
    }

    public PlayerWinningsSummary WinningsSummary
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.winningsSummary;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.winningsSummary = value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public PlayerHandsData Add(PlayerHandsData data)
    {
      // When a summary already exists, the other object's cash and tournament data are added into
      // it in place. When it does not, the other object's summary is adopted as is. In both cases
      // the method returns this instance, so calls can be chained.
      if (this.WinningsSummary != null)
      {
        this.WinningsSummary.CashWinData.Add(data.WinningsSummary.CashWinData);
        this.WinningsSummary.TournamentsWinData.Add(data.WinningsSummary.TournamentsWinData);
      }
      else
        this.WinningsSummary = data.WinningsSummary;
      return this;
    }
  }
}
