/*
 * Holds the light parse of one hand: its history text, room, game number and optional date, plus
 * per-player parse data. It can be searched by nickname or built directly from a live Hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public partial class HandLightParseResult
    {
        public StringBuilder HH { get; set; }
        public List<PlayerLightParseData> PlayersParseData;
        public Rooms Room { get; set; }
        public long GameNumber { get; set; }
        public DateTime? DatePlayed { get; set; }
        public Rooms? HhFormatRoom { get; set; }

        public PlayerLightParseData GetPlayerData(String nickname)
        {
            // Matches nicknames exactly and case-sensitively, returning null when no player
            // matches. If PlayersParseData was never assigned, FirstOrDefault throws.
            return PlayersParseData.FirstOrDefault(x => x.Nickname == nickname);
        }

        public static HandLightParseResult FromLiveHand(Hand hand, StringBuilder hh)
        {
            if(hand == null)
                throw new ArgumentNullException(nameof(hand));
            if(hh == null)
                throw new ArgumentNullException(nameof(hh));

            // HhFormatRoom is left unset here, so it stays null. Players are converted in their
            // existing order, and each conversion also receives the whole hand.
            return new HandLightParseResult()
            {
                HH = hh,
                Room = hand.Room,
                GameNumber = hand.GameNumber,
                DatePlayed = hand.DatePlayed,
                PlayersParseData = hand.Players.Select(x => PlayerLightParseData.FromLivePlayerInfo(x, hand)).ToList()
            };
        }
    }
}
