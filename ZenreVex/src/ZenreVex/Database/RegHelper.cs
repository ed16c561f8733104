/*
 * Decides whether a player counts as a regular and memoizes each answer per nickname and room,
 * with every cache access taken under one lock. The hero's own names are accepted without being
 * cached. Next, a user-set color marker decides the answer, and failing that, base stats are
 * judged by the game type's fish/reg option. The marker-change handler drops a single entry, and
 * the game-types handler clears the whole cache.
 */
using Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.Database
{
  public partial class RegHelper : IRegHelper
  {
    public Dictionary<NicknameRoom, bool> _cache;
    public object _lockObject;
    private PlayersBaseStatsRepository playersBaseStatsRepository;
    private IColorMarkersProvider colorMarkersProvider;

    private IColorMarkersProvider ColorMarkersProvider
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        // The provider is resolved on first use and then reused.
        return this.colorMarkersProvider ?? (this.colorMarkersProvider = Workflow.Get<IColorMarkersProvider>());
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsReg(string nickname, Rooms room, GameTypeOption gameTypeOption)
    {
      lock (this._lockObject)
      {
        NicknameRoom player = NicknameRoomExtensions.ToNicknameRoom(nickname, room);
        bool result;
        // The cache key leaves out the game type, so the first game type's answer is reused for
        // the others until the entry is removed or the cache is cleared.
        if (this._cache.TryGetValue(player, out result))
          return result;
        if (ConfigRooms.I.GetHeroname(room) == nickname)
          return true;
        if (ConfigHeronames.I.GetHeroname(room) == nickname)
          return true;
        ColorMarker markerSetByUser = this.ColorMarkersProvider.GetMarkerSetByUser(NicknameRoomExtensions.ToNicknameRoom(nickname, room));
        if (markerSetByUser != null)
        {
          result = markerSetByUser.IsReg;
        }
        else
        {
          // This waits for player stats to finish loading while still holding the lock. A player
          // without stats is not counted as a regular.
          this.PlayersBaseStats.WaitLoadingPlayers();
          BaseStats baseStats = this.PlayersBaseStats.Get(nickname, room);
          result = baseStats != null ? gameTypeOption.FishRegOption.IsReg(baseStats) : false;
        }
        this._cache.Add(player, result);
        return result;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveFromCache(NicknameRoom player)
    {
      lock (this._lockObject)
      {
        this._cache.RemoveIfExists<NicknameRoom, bool>(player);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ConfigGameTypes_ItemChanged(ConfigGameTypes configGameTypes)
    {
      lock (this._lockObject)
      {
        this._cache.Clear();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void MarkersCache_ColorMarkerChanged(PlayerColorMarker marker)
    {
      this.RemoveFromCache(marker.Player);
    }
  }
}
