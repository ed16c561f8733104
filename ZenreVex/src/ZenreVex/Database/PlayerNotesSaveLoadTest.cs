/*
 * Returns a fixed PlayerNotes built from an embedded hand history, whatever player is asked for.
 * The hand is parsed, and its first listed player becomes the note's owner with the room set to
 * PokerStars, so both the requested nickname and the requested room are ignored. The result holds
 * one note in a preflop group, whose contents are made from a short text and the parsed hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public class PlayerNotesSaveLoadTest : IItemLoader<NicknameRoom, PlayerNotes>
    {
        public PlayerNotes LoadItem(NicknameRoom player)
        {
            // The hand text is parsed on every call, so each load goes through the full
            // hand-history parser.
            var hand = Hand.FromHandHistory(@"PokerStars Hand #118257024210:  Hold'em No Limit (€1/€2 EUR) - 2014/07/02 16:05:17 ET
Table 'Williams II' 6-max Seat #1 is the button
Seat 1: Player1 (€252.28 in chips) 
Seat 2: Player2 (€376.42 in chips) 
Seat 3: Player3 (€230.85 in chips) 
Seat 4: Player4 (€204.60 in chips) 
Seat 5: Player5 (€207 in chips) 
Seat 6: Player6 (€160 in chips) 
Player2: posts small blind €1
Player3: posts big blind €2
*** HOLE CARDS ***
Player4: raises €2.20 to €4.20
Player5: folds 
Player6: calls €4.20
Player1: folds 
Player2: folds 
Player3: calls €2.20
*** FLOP *** [Jc Qs Kc]
Player3: checks 
Player4: bets €10.39
Player6: calls €10.39
Player3: calls €10.39
*** TURN *** [Jc Qs Kc] [8c]
Player3: checks 
Player2 leaves the table
Player7 joins the table at seat #2 
Player4: checks 
Player6: bets €28
Player3: calls €28
Player4: folds 
*** RIVER *** [Jc Qs Kc 8c] [8h]
Player3: checks 
Player6: bets €53
Player3: calls €53
*** SHOW DOWN ***
Player6: shows [Tc 9c] (a flush, King high)
Player3: shows [2c Ac] (a flush, Ace high)
Player3 collected €204.62 from pot
*** SUMMARY ***
Total pot €206.77 | Rake €2.15 
Board [Jc Qs Kc 8c 8h]
Seat 1: Player1 (button) folded before Flop (didn't bet)
Seat 2: Player2 (small blind) folded before Flop
Seat 3: Player3 (big blind) showed [2c Ac] and won (€204.62) with a flush, Ace high
Seat 4: Player4 folded on the Turn
Seat 5: Player5 folded before Flop (didn't bet)
Seat 6: Player6 showed [Tc 9c] and lost with a flush, King high");

            return new PlayerNotes
            {
              Player = new NicknameRoom
              {
                Nickname = hand.Players.First().Nickname,
                Room = Rooms.PokerStars
              },
              Notes = new List<Note>
              {
                new Note
                {
                  // DateTime.Now is read on each call, so two loads give notes with different
                  // timestamps even though everything else is identical.
                  DateWritten = DateTime.Now,
                  NoteBoxData = NotesHelper.CreateNoteBoxData("some note", hand, hand.Players.First().Nickname),
                  NoteGroupId = Guid.Parse("EA6E3E62-4B6E-4A57-B052-8480043F08F4"),
                  NoteGroupName = "Preflop notes"
                }
              }
            };
        }
    }
}
