/*
 * Builds, once in the static constructor, a bitmap-cached brush for every size in
 * PreflopDiagramAllowedSizes.Sizes. Each size gets a background brush, but only sizes that show
 * cell abbreviations also get a foreground brush. Both dictionaries are static, keyed by size Id,
 * and shared by every caller; the getters only look brushes up and never create them later.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public class PreflopDiagramBrushProvider
	{
		public static Dictionary<int, BitmapCacheBrush> Backgrounds;
		public static Dictionary<int, BitmapCacheBrush> Foregrounds;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static PreflopDiagramBrushProvider()
		{
			Backgrounds = new Dictionary<int, BitmapCacheBrush>();
			Foregrounds = new Dictionary<int, BitmapCacheBrush>();

			foreach (PreflopDiagramSize size in PreflopDiagramAllowedSizes.Sizes)
			{
				// Add throws on a duplicate size Id, and that exception makes the whole static
				// constructor, and so the type, fail to initialize.
				Backgrounds.Add(
					size.Id,
					new BitmapCacheBrush
					{
						Target = new PreflopDiagramBackgroundView(size)
						{
							Width = size.Edge,
							Height = size.Edge,
							CacheMode = new BitmapCache
							{
								SnapsToDevicePixels = true
							}
						},
						BitmapCache = new BitmapCache
						{
							SnapsToDevicePixels = true
						}
					});

				// Sizes without abbreviations get no foreground entry, so GetForegroundBrush
				// returns null for them.
				if (!size.ShowCellAbbreviations)
					continue;

				// Unlike the background, the foreground view gets no explicit Width or Height, and
				// neither of its caches snaps to device pixels.
				Foregrounds.Add(
					size.Id,
					new BitmapCacheBrush
					{
						Target = new PreflopDiagramForegroundView(size)
						{
							CacheMode = new BitmapCache
							{
								SnapsToDevicePixels = false
							}
						},
						BitmapCache = new BitmapCache
						{
							SnapsToDevicePixels = false
						}
					});
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static BitmapCacheBrush GetBackgroundBrush(int sizeId)
		{
			// An Id that is not among the allowed sizes throws KeyNotFoundException.
			return Backgrounds[sizeId];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static BitmapCacheBrush GetForegroundBrush(int sizeId)
		{
			if (Foregrounds.ContainsKey(sizeId))
				return Foregrounds[sizeId];

			return null;
		}
	}
}
