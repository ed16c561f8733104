/*
 * Turns a PartyPoker caption message into a dynamic Hand, or returns null. Under a lock,
 * OnReceived rejects messages without "Dealt to ", reads the table window handle and skips the
 * header line, an optional SITOUT line and an optional "#Game" line. It then parses the rest and
 * keeps the hand only if both blinds were posted. The hand is then tagged, sitting-out seats are
 * applied, and the first sighting of each game number is recorded in _gameNumbers.
 * GetHandDynamicId uses the message's first stroke as its id.
 */
using Common;
using Gurock.SmartInspect;
using ZenreVex.ParseAndProcess;
using ZenreVex.Common;
using ZenreVex.Database;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Linq;

namespace ZenreVex.Hud
{
	public partial class DynamicHandHelperPartyCaption : IDynamicHandHelper
	{
		private readonly IHeronameProvider _heroNameProvider;
		/// <summary>
		/// Every OnReceived call runs under this lock, so checking and adding game numbers never
		/// interleaves across calls.
		/// </summary>
		private object _o = new object();
		private readonly ExpirableHashSet<long> _gameNumbers;
		private IRegHelper _regHelper;

		[MethodImpl]
		public Hand OnReceived(string msg)
		{
			try
			{
				lock (_o)
				{
					LogSessions.Hud.LogString("PP Dynamic", msg);

					if (!msg.Contains("Dealt to "))
						return null;

					// The hex HANDLE value becomes the window handle: "HANDLE=1A2B" gives 0x1A2B =
					// 6699.
					var idHwnd = new IntPtr(long.Parse(global::Common.StringExtensions.BetweenFirstAndNext(msg, "HANDLE=", "\r\n"), NumberStyles.HexNumber));
					while (true)
					{
						msg = msg.FromFirstToEnd("\r\n");
						string sitoutString = null;
						if (msg.StartsWith("SITOUT"))
						{
							sitoutString = global::Common.StringExtensions.BetweenFirstAndNext(msg, "SITOUT=", "\r\n");
							msg = msg.FromFirstToEnd("\r\n");
						}

						if (msg.StartsWith("#Game"))
						{
							msg = msg.FromFirstToEnd("\r\n");
						}

						var hand = Hand.FromPartyPokerDynamicHhOrCatch(msg, _regHelper, idHwnd);
						// A hand missing a first big blind poster or a first small blind poster is
						// dropped and null is returned.
						if (hand == null || !hand.Players.Any(x => x.PostedBigBlindFirst) || !hand.Players.Any(x => x.PostedSmallBlindFirst))
							break;

						hand.IsDynamic = true;
						hand.TableHwnd = idHwnd;
						// A hand with no actions yet counts as its initial state.
						hand.IsInInitialState = !hand.GetAllActions().Any();

						if (hand.Heroname == null)
							hand.Heroname = _heroNameProvider.GetHeroname();

						if (sitoutString != null)
						{
							var siteouts = int.Parse(sitoutString, NumberStyles.HexNumber);
							// Seat index i is zero-based and is matched to SeatNmb i + 1. Tourney
							// players stay but are flagged as sitting out. Cash-game players are
							// removed only if they made no action on any street.
							for (var i = 0; i < hand.TableSize; i++)
							{
								if (BitHelper.GetBits(siteouts, 1, i) <= 0) continue;
								if (hand.IsTourney)
								{
									var player = hand.Players.FirstOrDefault(x => x.SeatNmb == i + 1);
									if (player != null)
										player.IsSittingOut = true;
								}
								else
								{
									var player = hand.Players.FirstOrDefault(x => x.SeatNmb == i + 1);
									if (player != null && !hand.StreetDatas.Any(x => x.Actions.Any(y => y.Nickname == player.Nickname)))
									{
										hand.Players.Remove(player);
									}
								}
							}
						}

						hand.SideSoftware = SideSoftware.PartyCaption;
						// Only the first hand seen for a game number is marked as the startup
						// dynamic hand.
						if (!_gameNumbers.Contains(hand.GameNumber))
						{
							hand.IsStartupDynamicHand = true;
							_gameNumbers.AddExpirable(hand.GameNumber);
						}

						return hand;
					}
				}
			}
			catch (Exception ex)
			{
				// On any parse exception, the raw message is logged and null is returned.
				LogSessions.Hud.LogExceptionUnique("in HandBuilderPartyCaption.OnmsgReceived\n" + msg, ex, null, Level.Error);
			}

			return null;
        }

        [MethodImpl]
        public string GetHandDynamicId(string msg)
        {
            return msg.GetStrokes()[0];
        }
    }
}
