/*
 * Picks the later of two optional streets by comparing their underlying integer values.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Poker
{
	public class StreetsHelper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Streets? MaxStreet(Streets? street1, Streets? street2){
			int maxStreet;
			// Null only when both are null; if one is null the other is returned unchanged.
			if(!street1.HasValue && !street2.HasValue){
				return null;
			}
			if(street1.HasValue && !street2.HasValue){
				return street1;
			}
			if(!street1.HasValue){
				return street2;
			}
			maxStreet = Math.Max((int?)street1 ?? -1, (int?)street2 ?? -1);
			if(maxStreet != -1){
				return (Streets) maxStreet;
			}
			return null;
		}
	}
}
