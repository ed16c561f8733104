/*
 * Runs an update handler's one-time startup step when its version is not yet recorded as run,
 * logging around the step and recording the version afterwards.
 */
#region using

using Gurock.SmartInspect;
using ZenreVex.Common;

#endregion

namespace ZenreVex
{
    public class UpdateFirstRunner
    {
        public static void Run(IUpdateStartupHandler updateStartupHandler)
        {
            if (!ConfigUpdates.I.IsRunned(updateStartupHandler.Version))
            {
                LogSessions.Main.EnterMethod($"On {updateStartupHandler.Version} first startup");
                updateStartupHandler.OnUpdatedFirstRun();
                // Not reached if the handler throws.
                ConfigUpdates.I.OnRunned(updateStartupHandler.Version);
                LogSessions.Main.LeaveMethod($"On {updateStartupHandler.Version} first startup");
            }
        }
    }
}
