using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud
{
	/// <summary>
	/// Keys a table's cache by window handle plus the IsZoom flag.
	/// </summary>
	public class TablePsdCacheId
	{
		public IntPtr TableHwnd;

		public bool IsZoom;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TablePsdCacheId()
		{
		}
	}
}
