/*
 * Copies the flags and names parsed from a table title onto a hand, halving both blinds for limit
 * games and attaching tournament info whose buy-in is converted from cents.
 */
using ClientServerCommon;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud;

public class DynamicParseHelper
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void ReadTitleData(Hand hand, TableTitleData titleData)
	{
		hand.IsCap = titleData.IsCap;
		hand.IsLimit = titleData.IsLimit;
		if (titleData.IsLimit)
		{
			// Both blinds are halved for limit tables, e.g. a BB of 4.0 becomes 2.0, so the
			// amounts must already be set on the hand before this call.
			hand.BBAmount /= 2.0;
			hand.SBAmount /= 2.0;
		}
		hand.IsOmaha = titleData.IsOmaha;
		hand.IsTourney = titleData.IsTourney;
		hand.TableName = titleData.TableName;
		if (hand.IsTourney)
		{
			// A null buy-in stays null through the division and becomes 0.0 below; 250 cents gives
			// 2.5.
			double? num = titleData.BuyinInCents / 100.0;
			hand.TournamentInfo = new HandTournamentInfo
			{
				BuyIn = (num ?? 0.0)
			};
		}
		hand.IsZoom = titleData.IsZoom;
		hand.TableTitle = titleData.TableTitle;
	}
}
