/*
 * Applies schema upgrades in a fixed order, each guarded by a check for the table it creates, so
 * running Update again on an upgraded database does nothing.
 */
using System.Runtime.CompilerServices;
using Common;
using Npgsql;

namespace ZenreVex.Database
{
    public class UpdateDbHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Update()
        {
            Update_0();
            Update_1();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Update_0()
        {
            if (PgDatabaseHelper.TableExists("reports"))
                return;

            @" CREATE TABLE reports
            (
                report_id integer PRIMARY KEY,
                header text,
                data oid
            );".ExecuteNonQuery();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Update_1()
        {
            // The key_value counters and both indexes are created in the same command as the
            // table, so this existence check also keeps the INSERT from running again on later
            // upgrades.
            if (PgDatabaseHelper.TableExists("tournament_summaries"))
                return;

            @"
            CREATE TABLE tournament_summaries
            (
                id serial PRIMARY KEY,
                tournament_id bigint    ,
                room_id smallint,
                summary text,                
                data bytea,
                last_import_nmb integer
            ); 

            INSERT INTO key_value VALUES
            ('max_imported_summary_id','0'),
            ('tournament_summaries_count','0'),
            ('tournament_summaries_built_count','0');

CREATE INDEX room_tournament_idx on tournament_summaries (room_id, tournament_id);
CREATE INDEX last_import_nmb_trny_idx ON tournament_summaries (last_import_nmb);
".ExecuteNonQuery();
        }
    }
}
