/*
 * Reports the HUD's open tables for telemetry: their count and the room holding most of them, both
 * taken from one snapshot of the HudManager's table managers.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common;
using ZenreVex.Hud;

namespace ZenreVex.Telemetry
{
    /// <summary>What the HUD did in this session, sent with the event of the application's closing.</summary>
    public static class HudTelemetry
    {
        public static Dictionary<string, string> GetProperties()
        {
            var properties = new Dictionary<string, string>();
            var hudManager = Workflow.Get<HudManager>();
            // With no HudManager or no table map, the result is an empty dictionary, not null.
            if (hudManager?.TableHudManagers == null)
                return properties;

            List<TableHudManager> tables;
            lock (hudManager.TableHudManagers)
                tables = hudManager.TableHudManagers.Values.ToList();

            properties[TeleMetrics.MaxTablesCount] = tables.Count.ToString(CultureInfo.InvariantCulture);
            // On a tie the room met first wins, since OrderByDescending is stable; with no tables
            // this is null and no MainRoom key is set.
            var mainRoom = tables.GroupBy(x => x.Room).OrderByDescending(x => x.Count()).FirstOrDefault();
            if (mainRoom != null)
                properties[TeleMetrics.MainRoom] = mainRoom.Key.ToString();

            return properties;
        }
    }
}
