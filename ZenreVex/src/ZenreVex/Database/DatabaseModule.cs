/*
 * Creates the database services and registers them with Workflow in dependency order. The schema
 * is updated and the large-objects table is created first. Repositories come next, then the
 * providers built on them. Player base stats, players and tournament info load on background tasks
 * when the static flags allow. Initialize ends by recording the number of hands as a metric.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Common;
using ZenreVex.Telemetry;

namespace ZenreVex.Database {
	public class DatabaseModule {
		public void Initialize() {
			#region Register services

			UpdateDbHelper.Update();
			LargeObjectsTableHelper.CreateTableIfNotExists();

			Workflow.RegisterInstance(new PlayerNotesProvider());
			Workflow.RegisterInstance(new QuickNotesService());


            var rep = new ColorMarkersRepository();
            // The repository is loaded synchronously because ColorMarkersProvider is built from it
            // below.
            rep.LoadAll();

            Workflow.RegisterInstance(rep);
            

			var redBaseStatsRepo= new PlayersBaseStatsRepository();
            
            Workflow.RegisterInstance(redBaseStatsRepo);
            
            // This static flag defaults to true and also gates the players load below; set it
            // false before Initialize to skip both background loads.
            if(LoadPlayersBaseStats) {
				redBaseStatsRepo.LoadInBackground();
            }

			var regHelper = new RegHelper();
			Workflow.RegisterInstance<IRegHelper>(regHelper);
			
			Workflow.RegisterInstance<IColorMarkersProvider>(new ColorMarkersProvider(rep, regHelper));
			
			var psdCache = new PsdCache {
				ClearOnManualImportStopped = true
			};
			Workflow.RegisterInstance(psdCache);
			// The same instance is registered under two types, so both lookups share one cache.
			Workflow.RegisterInstance<IPlayerStatisticsDataProvider>(psdCache);

			Workflow.RegisterInstance(new GamenumbersDatabaseProvider());
			Workflow.RegisterInstance(new CheckDuplicates());

			Workflow.RegisterInstance(new ProcessedSummariesProvider());
			var playersRepo = new PlayersRepository();
			Workflow.RegisterInstance(playersRepo);
			if(LoadPlayersBaseStats) {
				Task.Factory.StartNew(playersRepo.Load);
			}

			var tournamentInfoRep = new TournamentInfoRepository(); 
			Workflow.RegisterInstance(tournamentInfoRep);

			if(LoadTournamentInfo) {
				// An exception in the background load is caught here and shown to the user as a
				// dialog, rather than left unobserved in the task.
				Task.Factory.StartNew(() => {
					try {
						tournamentInfoRep.Load();
					}
					catch(Exception) {
						Workflow.Get<IMessageDialogService>()
							.ShowOkDialog("Failed to load tournaments data! Database is corrupted. Please, rebuild stats.");
					}
				});
			}

			Workflow.RegisterInstance<IDatabaseDialogService>(new DatabaseDialogServiceService());
			#endregion

			Telemetric.Main.TrackMetric(TeleMetrics.HandsInDatabaseTotal, DatabaseService.GetHandsCount());
		}

		public static bool LoadPlayersBaseStats = true;
		public static bool LoadTournamentInfo = true;
	}
}
