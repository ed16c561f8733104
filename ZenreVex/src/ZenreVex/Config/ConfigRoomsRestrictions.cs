/*
 * Records whether the user has acknowledged room restrictions. It does this by copying one stored
 * key under a second name and then comparing the two.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Config
{
	public class ConfigRoomsRestrictions
	{
		private static bool? _isAware;
		public static bool IsAware
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (!_isAware.HasValue)
				{
					Guid? key = SerialKeyProvider.ReadKey("appoptions");
					// True only when the first key exists and the second key matches it. The
					// result is cached after the first read.
					_isAware = key.HasValue && key == SerialKeyProvider.ReadKey("appoptionsx");
				}
				return _isAware.Value;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				Guid? key = SerialKeyProvider.ReadKey("appoptions");
				// Assigning false does nothing. Assigning true takes effect only when the first
				// key exists, and then copies it into the second key.
				if (value && key.HasValue)
				{
					_isAware = true;
					SerialKeyProvider.SetSerialKey(key.Value, "appoptionsx");
				}
			}
		}
	}
}
