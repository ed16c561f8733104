/*
 * Rotates a 1-based seat number back by offset with a single wrap; for example, seat 2, size 6,
 * offset 3 gives −1 + 6 = 5.
 */
namespace ZenreVex.Hud.Helpers;

public class SeatNmbHelper
{
	public static int Offset(int initialSeatNmb, int tableSize, int offset)
	{
		int seatNmb = initialSeatNmb - offset;
		if (seatNmb <= tableSize)
		{
			if (seatNmb > 0)
			{
				return seatNmb;
			}
			return seatNmb + tableSize;
		}
		return seatNmb - tableSize;
	}
}
