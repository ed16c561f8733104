/*
 * Reads a package cell's text into a set of Positions flags and returns whether any flag was set.
 * Empty text fails, "total" or "any" in any letter case selects every position, three group labels
 * map to fixed sets, and any other text is matched against the enum names one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Poker;
using Common;

namespace ZenreVex.Packages
{
	public class PackageCellDataReader
	{
		private const Positions AllPositions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool TryReadPositions(string text, out Positions pos)
		{
			pos = 0;

			if (string.IsNullOrWhiteSpace(text))
				return false;

			text = text.RemoveSpaces();
			text = text.Trim();

			if (text.ToLower() == "total" || text.ToLower() == "any")
			{
				pos = AllPositions;
				return pos != 0;
			}

			switch (text)
			{
				case "Blinds":
					pos = Positions.SB | Positions.BB;
					break;
				case "EP":
					pos = Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2;
					break;
				case "UTG,MP":
					pos = Positions.MP1 | Positions.MP2;
					break;
				default:
					// Each enum name either matches the whole text, which returns at once, or is
					// removed from the end of the text or wherever a comma follows it. For
					// example, "CO,BTN" ends as CO | BTN. Text that matches no name leaves pos at
					// 0, so the method returns false.
					foreach (var checkedPosition in EnumHelper.GetValues<Positions>())
					{
						string posStr = checkedPosition.ToString();
						if (text == posStr)
						{
							pos |= checkedPosition;
							return pos != 0;
						}
						else
						{
							if (text.EndsWith(posStr))
							{
								pos |= checkedPosition;
								text = text.Remove(text.Length - posStr.Length, posStr.Length).Trim();
							}
							if (text.Contains(posStr + ","))
							{
								pos |= checkedPosition;
								text = text.Replace(posStr + ",", "").Trim();
							}
						}
					}
					break;
			}

			return pos != 0;
		}
	}
}
