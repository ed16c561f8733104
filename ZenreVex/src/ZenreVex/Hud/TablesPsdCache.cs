using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.DataView;
using ZenreVex.DataModel;
using ZenreVex.Import;

namespace ZenreVex.Hud
{
	public partial class TablesPsdCache
	{
		/// <summary>
		/// A player missing from a table, with the time first missed. CheckLeavedPlayers uses it
		/// for removal after 20 minutes.
		/// </summary>
		private class AbsentPlayer
		{
			public IntPtr TableHwnd;

			public string Nickname;

			public DateTime DetectedAt;
		}

		public Dictionary<IntPtr, TablePsdCacheData> TableDatas;

		private readonly List<AbsentPlayer> absentPlayers;

		private readonly object syncRoot;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlayerStatisticsData FindPsd(TablePsdCacheId tableId, string nickname)
		{
			if (tableId == null)
			{
				throw new ArgumentNullException("tableId");
			}
			if (tableId.TableHwnd == IntPtr.Zero)
			{
				throw new ArgumentException("tableId.TableHwnd can't be zero");
			}
			if (string.IsNullOrWhiteSpace(nickname))
			{
				throw new ArgumentException("Value cannot be null or whitespace.", "nickname");
			}
			lock (syncRoot)
			{
				if (!tableId.IsZoom)
				{
					TablePsdCacheData tablePsdCacheData = FindTableData(tableId.TableHwnd);
					return (tablePsdCacheData != null) ? tablePsdCacheData.FindData(nickname) : null;
				}
			}
			throw new NotImplementedException("Table HUD for zoom is not implemented");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TablePsdCacheData FindTableData(IntPtr hWnd)
		{
			return TableDatas.GetValue(hWnd);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandlePsdChanged(PsdChangedEventArgs args)
		{
			// Skips hands without data, zoom hands, and anonymous tables unless auto import has
			// started.
			if (args.Hand == null || args.Hand.IsZoom || (args.Hand.IsAnonimousTable && !AutoImportWorker.IsStarted))
			{
				return;
			}
			// Hands with no table window are dropped. args.Hand.TableHwnd is read afterwards as
			// the key.
			if (args.Hand.InitTableHwnd().TableHwnd == IntPtr.Zero)
			{
				return;
			}
			lock (syncRoot)
			{
				TablePsdCacheData tablePsdCacheData = FindTableData(args.Hand.TableHwnd);
				if (tablePsdCacheData == null)
				{
					// A table's data is created by its first hand.
					tablePsdCacheData = new TablePsdCacheData(new TablePsdCacheId
					{
						TableHwnd = args.Hand.TableHwnd,
						IsZoom = args.Hand.IsZoom
					});
					TableDatas.Add(args.Hand.TableHwnd, tablePsdCacheData);
				}
				tablePsdCacheData.UpdateData(args.Player.Nickname, args.PlayerCheckData, args.Hand);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CheckLeavedPlayers(IntPtr hWnd, List<string> playersAtTheTable)
		{
			lock (syncRoot)
			{
				// Null for an unknown table. Nothing new is marked then, but old marks still
				// expire below.
				List<string> list = TableDatas?.GetValue(hWnd)?.Datas.Keys.Where((string x) => !playersAtTheTable.Contains(x)).ToList();
				list?.ForEach(delegate(string absentPlayer)
				{
					if (!absentPlayers.Contains((AbsentPlayer x) => x.TableHwnd == hWnd && x.Nickname == absentPlayer))
					{
						absentPlayers.Add(new AbsentPlayer
						{
							TableHwnd = hWnd,
							Nickname = absentPlayer,
							DetectedAt = DateTime.Now
						});
					}
				});
				absentPlayers.RemoveAll((AbsentPlayer x) => x.TableHwnd == hWnd && playersAtTheTable.Contains(x.Nickname));
				// The expiry loop covers entries for every table, not just hWnd. Expired entries
				// are collected first because removing them inside the foreach would throw
				// InvalidOperationException.
				List<AbsentPlayer> list2 = new List<AbsentPlayer>();
				foreach (AbsentPlayer entry in absentPlayers)
				{
					if ((DateTime.Now - entry.DetectedAt).TotalMinutes > 20.0)
					{
						// RemovePlayer takes syncRoot again. Monitor is reentrant, so the same
						// thread doesn't block.
						RemovePlayer(entry.TableHwnd, entry.Nickname);
						list2.Add(entry);
					}
				}
				list2.ForEach(RemoveAbsentPlayer);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RemoveLeavedPlayers(IntPtr hWnd, List<string> nicknames)
		{
			// A null or empty list returns without taking the lock.
			if (nicknames == null || nicknames.Count <= 0)
			{
				return;
			}
			lock (syncRoot)
			{
				TablePsdCacheData tablePsdCacheData = TableDatas.GetValue(hWnd);
				if (tablePsdCacheData == null)
				{
					return;
				}
				tablePsdCacheData.RemovedLeavedPlayers(nicknames);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RemovePlayer(IntPtr hWnd, string nickname)
		{
			lock (syncRoot)
			{
				TablePsdCacheData tablePsdCacheData = TableDatas.GetValue(hWnd);
				if (tablePsdCacheData == null)
				{
					return;
				}
				tablePsdCacheData.RemoveData(nickname);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void HandleTableClosed(IntPtr hWnd)
		{
			lock (syncRoot)
			{
				TableDatas.RemoveIfExists(hWnd);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveAbsentPlayer(AbsentPlayer absentPlayer)
		{
			absentPlayers.Remove(absentPlayer);
		}
	}
}
