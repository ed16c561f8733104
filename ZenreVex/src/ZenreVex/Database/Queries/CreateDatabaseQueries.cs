/*
 * Produces the PostgreSQL statements that set up a new database. CreateDatabase creates it by
 * name, and CreateLanguage registers plpgsql. BuildDatabase creates the tables, indexes and two
 * upsert functions, and PostBuild sets column storage and seeds key_value. PostBuild alters
 * player_pdi and fills key_value, so it needs BuildDatabase's tables. The functions in
 * BuildDatabase are written in plpgsql. UpdateDatabase instead adds a column to an existing
 * database.
 */
using System.Runtime.CompilerServices;

namespace ZenreVex.Database.Queries
{
    public class CreateDatabaseQueries
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateDatabase(string dbName)
        {
            // Double quotes in the name are doubled so it stays one quoted identifier: my"db
            // becomes "my""db". CONNECTION LIMIT -1 means no connection limit.
            return string.Format(
                @"
                CREATE DATABASE ""{0}"" WITH 
                ENCODING = 'UTF8' TABLESPACE = pg_default 
                CONNECTION LIMIT = -1;", dbName?.Replace("\"", "\"\""));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateLanguage()
        {
            // First creates the C handler function from the server's plpgsql library in $libdir,
            // then declares the trusted language that uses it.
            return @"
                CREATE FUNCTION plpgsql_call_handler () RETURNS language_handler
                    AS '$libdir/plpgsql', 'plpgsql_call_handler'
                    LANGUAGE c;

                CREATE TRUSTED PROCEDURAL LANGUAGE plpgsql HANDLER plpgsql_call_handler;";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string BuildDatabase()
        {
            // string.Format is called with no arguments, so the text passes through unchanged only
            // while it has no braces; any literal { or } added here must be doubled.
            // tournament_summaries keeps both the raw summary text and the serialized data column
            // that the summary repository reads. Both functions loop: they try an UPDATE, INSERT
            // when no row matched, and on unique_violation loop back to the UPDATE. Both functions
            // are owned by the postgres role.
            return string.Format(@"

            
            CREATE TABLE handhistory
            (
                hh_id serial PRIMARY KEY,
                date_played timestamp without time zone,
                room_id smallint,
                gamenumber bigint,
                hh text,
                last_import_nmb integer DEFAULT 0
            );

            CREATE TABLE player_pdi
            (
                id serial PRIMARY KEY,
                nickname text,
                room_id integer,
                pdi bytea,                 
                pdi_map bytea,
                winnings_summary bytea,
                hands_count integer
            );

            CREATE TABLE key_value
            (
                key text PRIMARY KEY,
                value text
            );

            CREATE TABLE players
            (
                player_id serial,
                room_id integer,
                nickname text,
                vpip_cases integer DEFAULT 0,
                pfr_cases integer  DEFAULT 0,
                vpip_opps integer DEFAULT 0,
                limp_cases integer  DEFAULT 0,
                limp_opps integer DEFAULT 0,
                hands integer DEFAULT 0
            );

            CREATE TABLE filters_ids
            (
                long_id integer,
                short_id integer
            );

            CREATE TABLE filter_groups_ids
            (
                long_id integer,
                short_id integer
            );

            CREATE TABLE imported_files
            (
                file_path text,
                last_modified_date timestamp without time zone,
                file_size bigint
            );

            CREATE TABLE reports
            (
                report_id integer PRIMARY KEY,
                header bytea,
                data bytea
            );

            CREATE TABLE tournament_summaries
            (
                id serial PRIMARY KEY,
                tournament_id bigint,
                room_id smallint,
                summary text,                
                data bytea,
                last_import_nmb integer
            );


            CREATE INDEX room_nickname ON players (nickname, room_id);
            CREATE INDEX nickname_room ON player_pdi (nickname, room_id);
            CREATE INDEX room_gamenumber ON handhistory (room_id,gamenumber);
            CREATE INDEX last_import_nmb_idx ON handhistory (last_import_nmb);
            CREATE INDEX date_played_idx on handhistory (date_played);
            CREATE INDEX file_path_idx on imported_files (file_path);
            CREATE INDEX room_tournament_idx on tournament_summaries (room_id, tournament_id);
            CREATE INDEX last_import_nmb_trny_idx ON tournament_summaries (last_import_nmb);

              CREATE OR REPLACE FUNCTION update_player(room_id integer, nickname text, vpip real, pfr real, hands integer)
              RETURNS void AS
            $BODY$BEGIN
                    LOOP
                        UPDATE players SET players.vpip = $3, players.pfr = $4, players.hands = $5 WHERE players.room_id = $1 AND players.nickname = $2;
                        IF found THEN
                            RETURN;
                        END IF;
                        BEGIN
                            INSERT INTO players VALUES (nextval('player_id_sec'),room_id,nickname,vpip,pfr,hands);
                            RETURN;
                        EXCEPTION WHEN unique_violation THEN
                        END;
                    END LOOP;
                END;$BODY$
              LANGUAGE plpgsql VOLATILE
              COST 100;
            ALTER FUNCTION update_player(integer, text, real, real, integer)
              OWNER TO postgres;

            CREATE OR REPLACE FUNCTION update_imported_file(filepath text, lastmodifieddate timestamp, filesize bigint)
              RETURNS void AS
            $BODY$BEGIN
                    LOOP
                        UPDATE imported_files SET last_modified_date = lastmodifieddate, file_size = filesize WHERE file_path = filepath;
                        IF found THEN
                            RETURN;
                        END IF;
                        BEGIN
                            INSERT INTO imported_files VALUES (filepath, lastmodifieddate, filesize);
                            RETURN;
                        EXCEPTION WHEN unique_violation THEN
                        END;
                    END LOOP;
                END;$BODY$
              LANGUAGE plpgsql VOLATILE
              COST 100;
            ALTER FUNCTION update_imported_file(text, timestamp, bigint)
              OWNER TO postgres;
            
            ");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateDatabase()
        {
            // Adds the winnings_summary bytea column to player_pdi when it is missing. On a
            // database made by BuildDatabase the column already exists, so nothing changes.
            global::Common.PgDatabaseHelper.AddColumnIfNotExists("player_pdi", "winnings_summary", "bytea");
        } 

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PostBuild()
        {
            // STORAGE EXTERNAL stores large pdi values out of line without compression. The INSERT
            // seeds key_value with the schema version, an import number of 1, zero counters,
            // consistency flags of 1 and empty date bounds.
            return @"            
            ALTER TABLE player_pdi ALTER COLUMN pdi SET STORAGE EXTERNAL;

            INSERT INTO key_value VALUES
            ('dbversion', '20160521'),
            ('import_nmb', '1'),
            ('built_hands_count','0'),
            ('hh_count','0'),
            ('hh_id_of_last_built_hand','0'),
            ('max_imported_summary_id','0'),
            ('tournament_summaries_count','0'),
            ('tournament_summaries_built_count','0'),
            ('is_handhistory_consistent','1'),
            ('is_players_pdi_consistent','1'),
            ('min_date_played',''),
            ('max_date_played','');
";
        }
    }
}
