/*
 * Holds one player row in a players list: nickname, room, hand data, base stats, a notes flag and
 * a color marker. Update takes nickname and room from the hand data's player before storing the
 * other values. The two HitsFilter overloads check the row against a cash or a tournament filter,
 * testing one range after another and stopping at the first miss. A missing summary or missing
 * stats fall back to zero.
 */
using Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using System.Runtime.CompilerServices;

namespace ZenreVex.Database
{
  public partial class PlayerInListViewModel : ObservableObject
  {
    private string nickname;
    private Rooms room;
    private PlayerHandsData handsData;
    private BaseStats baseStats;
    private bool hasNotes;
    private ColorMarkerViewModel colorMarker;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Update(PlayerHandsData handsData, BaseStats baseStats, bool hasNotes)
    {
      NicknameRoom player = handsData.Player;
      this.Nickname = player.Nickname;
      player = handsData.Player;
      this.Room = player.Room;
      this.HandsData = handsData;
      this.BaseStats = baseStats;
      this.HasNotes = hasNotes;
    }

    /// <summary>
    /// The Nickname and Room setters raise no change notification, unlike HandsData, BaseStats,
    /// HasNotes and ColorMarker.
    /// </summary>
    public string Nickname
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.nickname;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.nickname = value;
      }
    }

    public Rooms Room
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.room;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.room = value;
      }
    }

    public PlayerHandsData HandsData
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.handsData;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.handsData = value;
        this.RaisePropertyChanged("HandsData");
      }
    }

    public BaseStats BaseStats
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.baseStats;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.baseStats = value;
        this.RaisePropertyChanged("BaseStats");
      }
    }

    public bool HasNotes
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.hasNotes;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.hasNotes = value;
        this.RaisePropertyChanged("HasNotes");
      }
    }

    /// <summary>
    /// Update never sets ColorMarker, so it must be assigned on its own.
    /// </summary>
    public ColorMarkerViewModel ColorMarker
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.colorMarker;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
        this.colorMarker = value;
        this.RaisePropertyChanged(nameof (ColorMarker));
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HitsFilter(PlayersCashFilter filter)
    {
      if (filter == null)
        return true;
      // HandsData itself must not be null, but a missing summary or missing stats count as zero.
      // As a result, a range that excludes zero rejects a player with no data. For example, a
      // player with no stats has a VPIP of 0 and fails a VPIP range that starts at 10.
      if (!filter.HandsRange.Contains(this.HandsData.WinningsSummary?.CashWinData.HandsCount ?? 0, 0.0) || !filter.VpipRange.Contains(this.BaseStats?.Vpip ?? 0.0, 0.0) || !filter.PfrRange.Contains(this.BaseStats?.Pfr ?? 0.0, 0.0))
        return false;
      // The remaining cash checks test net won, all-in EV, win rate, EV win rate and net won from
      // hero, in that order.
      if (!filter.WonRange.Contains(this.HandsData.WinningsSummary?.CashWinData.NetWon ?? 0.0, 0.0))
        return false;
      if (!filter.WonEvRange.Contains(this.HandsData.WinningsSummary?.CashWinData.AllinEv ?? 0.0, 0.0))
        return false;
      if (!filter.WinRateRange.Contains(this.HandsData.WinningsSummary?.CashWinData.WinRate ?? 0.0, 0.0) || !filter.EvWinRateRange.Contains(this.HandsData.WinningsSummary?.CashWinData.EvWinRate ?? 0.0, 0.0))
        return false;
      return filter.WonFromHeroRange.Contains(this.HandsData.WinningsSummary?.CashWinData.NetWonFromHero ?? 0.0, 0.0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HitsFilter(PlayersTournametnsFilter filter)
    {
      if (filter == null)
        return true;
      // The tournament variant checks tournament hand count, VPIP, PFR, net won, ROI and completed
      // tournament count. It uses the same zero fallbacks as the cash variant.
      if (!filter.HandsRange.Contains(this.HandsData.WinningsSummary?.TournamentsWinData.HandsCount ?? 0, 0.0) || !filter.VpipRange.Contains(this.BaseStats?.Vpip ?? 0.0, 0.0) || !filter.PfrRange.Contains(this.BaseStats?.Pfr ?? 0.0, 0.0))
        return false;
      if (!filter.WonRange.Contains(this.HandsData.WinningsSummary?.TournamentsWinData.NetWon ?? 0.0, 0.0))
        return false;
      if (!filter.RoiRange.Contains(this.HandsData.WinningsSummary?.TournamentsWinData.Roi ?? 0.0, 0.0))
        return false;
      return filter.TournamentsCountRange.Contains(this.HandsData.WinningsSummary?.TournamentsWinData.CompletedTournamentsCount ?? 0, 0.0);
    }
  }
}
