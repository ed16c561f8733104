/*
 * Finds a table window handle by querying providers in order: first each listed provider that
 * claims the process, then any default provider not already tried, returning the first non-zero
 * handle or IntPtr.Zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalriVo;

namespace ZenreVex.PokerMaster {
	public class TableHwndByProcessProviderMixed : ITableHwndByProcessProvider {
		public List<ITableHwndByProcessProvider> _providers;
		public List<ITableHwndByProcessProvider> _defaultProviders;

		/// <summary>
		/// Always true because the default providers serve as a fallback.
		/// </summary>
		public bool CanProvide(int processId) => true;

		public IntPtr GetTableHwnd(int processId) {
			var checkedProviders = new List<ITableHwndByProcessProvider>();
			foreach (var provider in _providers)
				if (provider.CanProvide(processId)) {
					var res = provider.GetTableHwnd(processId);
					if (res != IntPtr.Zero)
						return res;
					checkedProviders.Add(provider);
				}

			// Default providers are called without checking CanProvide, and those already tried
			// above are skipped.
			foreach (var provider in _defaultProviders.Where(x => !checkedProviders.Contains(x))) {
				var res = provider.GetTableHwnd(processId);
				if (res != IntPtr.Zero)
					return res;
			}

			return IntPtr.Zero;
		}
	}
}
