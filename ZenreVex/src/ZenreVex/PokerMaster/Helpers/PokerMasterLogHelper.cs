/*
 * Logs a hand error to the PokerMaster session and, when the state-change list has any non-null
 * entries, saves the list serialized into a text file named after the first entry's game number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using CalsaLia.PokerMasterCore.Packets;
using ZenreVex.Common;
using JalriVo;

namespace ZenreVex.PokerMaster.Helpers {
	public class PokerMasterLogHelper {
		public static void LogHandError(string msg, Exception ex, List<SCGameRoomStateChange> stateChanges,
			SessionAdvanced log) {
			LogSessions.PokerMaster.LogException(msg, ex);

			if (stateChanges != null && stateChanges.NotNull().Any()) {
				var dir = $"{LogSessions.LogsDirectory}\\PokerMasterErrorHands";
				var path = $"{dir}\\{stateChanges.First().GameNumber}.txt";
				(log ?? LogSessions.PokerMaster).LogMessage($"Error hand saved into \"{path}\"");
				// The directory must exist before WriteAllText, which does not create folders.
				DirectoryHelper.CreateIfNotExists(dir);
				File.WriteAllText(path, stateChanges.SerializeToString());
			}
		}
	}
}
