/*
 * Orders rooms for sorting: Unrecognized first, then by priority in reverse enum order; among High
 * rooms PokerStars sorts last and the rest follow reverse enum order, while other equal-priority
 * rooms follow reverse ordinal FullName.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.Poker
{
	public class RoomsPriorityComparer: IComparer<Rooms>{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(Rooms x, Rooms y)
		{
			if(x == y){
				return 0;
			}
			if(x == Rooms.Unrecognized){
				return -1;
			}else if(y == Rooms.Unrecognized){
				return 1;
			}
			
			var xp = x.Priority();
			var yp = y.Priority();

			if(xp == yp){
				if(xp == RoomsPriority.High){
					if(x == Rooms.PokerStars){
						return 1;
					}else if(y == Rooms.PokerStars){
						return -1;
					}
					return - x.CompareTo(y);
				}
				return -string.Compare(x.FullName(), y.FullName(), StringComparison.Ordinal);
			}
			return -xp.CompareTo(yp);
			
		}
	}
}
