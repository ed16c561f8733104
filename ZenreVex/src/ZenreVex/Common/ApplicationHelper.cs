/*
 * Runs application shutdown once. It closes every open window and may show a ShutDownWindow when
 * the PsdCache changed after auto-import. It then publishes ApplicationClosing, stops the bundled
 * database server if it is active, and finally shuts down the WPF application. The static
 * IsShuttingDown flag turns repeated ShutDown calls into a logged warning and an early return.
 */
#region

using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Common;
using Common.CompositeEvents;
using ZenreVex.Database;

#endregion

namespace ZenreVex.Common
{
	#region

	#endregion

	public class ApplicationHelper
	{
		#region Static Fields

		/// <summary>
		/// Set by ShutDown before any shutdown work; once true, later ShutDown calls only log and
		/// return.
		/// </summary>
		public static bool IsShuttingDown;
		public static bool IsUnhandledExceptionCatched;

		#endregion

		#region Main Methods

		public static void ShutDown()
		{
			LogSessions.Main.EnterMethod("ApplicationHelper.ShutDown");

			if (IsShuttingDown)
			{
				LogSessions.Main.LogWarning("Trying to shutdown when IsShuttingDown == true");
				LogSessions.Main.LeaveMethod("ApplicationHelper.ShutDown");
				return;
			}
			IsShuttingDown = true;

			LogSessions.Main.LogMessage("Shutting down. IsMainThread = "
			                            + DispatcherHelper.IsMainThread());

			// Windows are closed first, so the ShutDownWindow shown afterwards is not closed by
			// CloseAllWindows itself.
			DispatcherHelper.InvokeIfNotSTA(delegate
				                                {
					                                CloseAllWindows();

					                                if (Workflow.IsInitialized<PsdCache>()
					                                    && Workflow.Get<PsdCache>()?.HasChangedAfterAutoImport() == true)
					                                {
						                                ShutDownWindow shutDownWindow = new ShutDownWindow();
						                                shutDownWindow.Show();
					                                }
				                                }, DispatcherPriority.Normal);

			// On the main thread, ShutDownExecute runs as a thread-pool task, so the event publish
			// and the server stop do not run on that thread; otherwise it runs inline.
			if (DispatcherHelper.IsMainThread())
			{
				Task.Factory.StartNew(ShutDownExecute);
			}
			else
			{
				ShutDownExecute();
			}

			LogSessions.Main.LeaveMethod("ApplicationHelper.ShutDown");
		}

		private static void ShutDownExecute()
		{
			LogSessions.Main.EnterMethod("ApplicationHelper.ShutDownExecute");

			Workflow.EventAggregator?.GetEvent<ApplicationClosing>().Publish(null);

			if (PgBundledServerHelper.IsServerActive(ConfigDbServer.I.DataDirectory, LogSessions.Database))
			{
				LogSessions.Database.LogMessage("Stopping bundled server");

				PgBundledServerHelper.StopServer(ConfigDbServer.I.DataDirectory, LogSessions.Database);

				LogSessions.Database.LogMessage("BundledServerStopped");
			}

			// Disposing the GCNotifier and calling Application.Current.Shutdown come last, after
			// the bundled server has been stopped.
			Action action = delegate
				                {
					                Workflow.Get<GCNotifier>()?.Dispose();
					                Application.Current.Shutdown();
				                };
			DispatcherHelper.InvokeIfNotSTA(action, DispatcherPriority.Normal);

			LogSessions.Main.LeaveMethod("ApplicationHelper.ShutDownExecute");
		}

		public static void CloseAllWindows()
		{
			// Walks the collection from the end because each Close removes that window from
			// Application.Current.Windows, which would shift the indices still to be visited; an
			// exception from one window is swallowed so the rest still close.
			for (int i = Application.Current.Windows.Count - 1; i >= 0; i--)
			{
				try
				{
					Application.Current.Windows[i]?.Close();
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion
	}
}
