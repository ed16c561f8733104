/*
 * Stores persisted HUD position offsets behind a lazily loaded singleton, and HudUserDelta.Hits
 * matches each offset to a display context. GetDelta reads the offset for a context. ShiftDelta
 * adds a drag move to the matching entry or creates a new one. Loading removes stale entries and
 * saves only when some were removed, and all of these methods take one shared lock.
 */
namespace ZenreVex.Hud
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using global::Common;

    using ZenreVex.Common;
    using ZenreVex.Config;
    using ZenreVex.Model;

    [Serializable]
    public partial class ConfigHudDeltas : SingleFileObject<ConfigHudDeltas>
    {
        private static ConfigHudDeltas _i;

        public List<HudUserDelta> HudUserDeltas;

        private readonly object _lock;

        public static ConfigHudDeltas I => _i ?? (_i = new ConfigHudDeltas().Load());

        public Point GetDelta(HudDeltaParams pars)
        {
            lock (_lock)
            {
                if (HudUserDeltas != null)
                {
                    // The first matching entry wins; when nothing matches or there is no list, the
                    // result is the zero point.
                    var item = HudUserDeltas.FirstOrDefault(x => x.Hits(pars));

                    return item == null ? default(Point) : item.Delta;
                }

                return default(Point);
            }
        }

        public override ConfigHudDeltas Load()
        {
            lock (_lock)
            {
                var con = base.Load();
                con.RemoveUnusedDeltas();
                return con;
            }
        }

        /// <summary>
        /// смещение всех компонентов в данном контейнере
        /// </summary>
        public void ShiftDelta(HudDeltaParams pars, Point delta)
        {
            lock (_lock)
            {
                var item = HudUserDeltas.FirstOrDefault(x => x.Hits(pars));
                if (item != null)
                {
                    // Moves add up, so an existing (5,0) shifted by (2,3) becomes (7,3).
                    item.Delta = item.Delta.Shift(delta.X, delta.Y);
                }
                else
                {
                    // A new entry starts with the move itself. The replayer flag is stored only
                    // while the replayer is not synchronised with the real game.
                    HudUserDeltas.Add(new HudUserDelta
                    {
                        Delta = delta,
                        ElementGuid = pars.ElementGuid,
                        GameType = pars.GameType,
                        Room = pars.Room,
                        SeatNmb = pars.SeatNmb,
                        TableSize = pars.TableSize,
                        IsReplayer = !ConfigReplayer.I.SynscronizeHUDWithRealGame && pars.IsReplayer, 
                        IsShownCards = pars.IsShownCards
                });
                }
            }
        }

        /// <summary>
        /// Удаляет просроченные записи из <see cref="HudUserDeltas"/>
        /// </summary>
        public void RemoveUnusedDeltas()
        {
            lock (_lock)
            {
                var activeGuids = Workflow.Get<Repository<HudProfile>>().ListObjects.SelectMany(x => x.Popup.GetAllStatPageItems()).Select(x => x.IdInPage);

                // Drops an entry when no profile's stat page has its element id, it belongs to a
                // seat (SeatNmb above zero) and it is not for shown cards. The file is saved only
                // if an entry was dropped.
                if (HudUserDeltas.RemoveAll(x => !activeGuids.Contains(x.ElementGuid) && x.SeatNmb > 0 && !x.IsShownCards) > 0)
                    Save();
            }
        }
    }
}
