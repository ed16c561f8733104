/*
 * Checks whether WinPCap is present in the system directory and runs its bundled installer with
 * the silent switch.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Common;

namespace ZenreVex.PokerMaster.Helpers {
	public class WinPCapInstallHelper {
		public static bool IsWinPCapInstalled() {
			return File.Exists($"{Environment.SystemDirectory}\\wpcap.dll");
		}

		public static void Install() {
			ExternalExeHelper.StartProcess($"{Environment.CurrentDirectory}\\winpcap\\winpcap.exe", "/S", null);
			// Blocks the calling thread for a fixed five seconds after the installer is started.
			Task.Delay(5000).Wait();
		}
	}
}
