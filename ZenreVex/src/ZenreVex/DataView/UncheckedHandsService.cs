using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using static Common.Workflow;
using ZenreVex.Config;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
  /// <summary>
  /// Keeps hands not yet marked checked, per nickname and room, newest first, and reports each
  /// count change.
  /// </summary>
  public class UncheckedHandsService : IUncheckedHandsService
  {
    /// <summary>
    /// The empty delegate lets the event be raised without a null check.
    /// </summary>
    public event Action<UncheckedHandsCountChangedEventArgs> UncheckedHandsCountChanged = delegate { };

    private readonly Dictionary<NicknameRoom, List<Hand>> _playerUncheckedHands = new Dictionary<NicknameRoom, List<Hand>>();
    private readonly object sync = new object();

    /// <summary>
    /// Reads without taking sync. An unknown player counts 0.
    /// </summary>
    public int GetUncheckedHandsCount(NicknameRoom player)
    {
      List<Hand> hands = _playerUncheckedHands.GetValue(player);
      return hands == null ? 0 : hands.Count;
    }

    /// <summary>
    /// Returns the stored list itself, so later inserts and clears show through it.
    /// </summary>
    public IEnumerable<Hand> GetUncheckedHands(NicknameRoom player)
    {
      return _playerUncheckedHands.GetValue(player);
    }

    public void SetAllHandsChecked(NicknameRoom player)
    {
      lock (sync)
      {
        List<Hand> hands = _playerUncheckedHands.GetValue(player);
        // A player with no list raises no event.
        if (hands != null)
        {
          hands.Clear();
          OnUncheckedHandsCountChanged(player, 0);
        }
      }
    }

    private void OnHandParsed(Hand hand)
    {
      // Runs only while auto import is started, except for PokerMaster hands, which are always
      // handled.
      if (!AutoImportWorker.IsStarted && hand?.Room != Rooms.PokerMaster)
        return;

      lock (sync)
      {
        if (hand == null || !hand.HasHero)
          return;

        // Below the pot threshold no player gets the hand. Above it, a player with known cards
        // always does, and others only if they VPIP'd and showdown-only is off.
        if (hand.FinalPotSizeInBB >= ConfigNotesIcon.I.MinPotSizeToShowInBB)
        {
          foreach (PlayerInHand playerInHand in hand.Players)
          {
            NicknameRoom nickRoom = new NicknameRoom
              {
                Nickname = playerInHand.Nickname,
                Room = hand.Room
              };

            if (playerInHand.IsCardsKnown)
              AddToUnchecked(hand, nickRoom);
            else if (!ConfigNotesIcon.I.ToShowOnlyWithShowdown && playerInHand.DidVpip)
              AddToUnchecked(hand, nickRoom);
          }
        }
      }
    }

    public void AddToUnchecked(Hand hand, NicknameRoom player)
    {
      lock (sync)
      {
        if (hand == null)
          return;

        // A hand whose GameNumber is already in the player's list is ignored and raises no event.
        if (_playerUncheckedHands.ContainsKey(player) && _playerUncheckedHands[player].Any(x =>
              x.GameNumber == hand.GameNumber || x.IsDynamic && hand.IsDynamic && hand.GameNumber == x.GameNumber))
          return;

        // Inserting at index 0 keeps the newest hand first.
        _playerUncheckedHands.AddOrInsertToList(player, 0, hand);

        OnUncheckedHandsCountChanged(player, _playerUncheckedHands.GetValue(player).Count);
      }
    }

    /// <summary>
    /// Called inside the lock, so both notifications run while sync is held.
    /// </summary>
    private void OnUncheckedHandsCountChanged(NicknameRoom player, int count)
    {
      UncheckedHandsCountChanged(new UncheckedHandsCountChangedEventArgs {Player = player, UncheckedHandsCount = count });

      EventAggregator.GetEvent<UncheckedHandsCountChanged>()
        .Publish(new UncheckedHandsCountChangedEventArgs
        {
          Player = player,
          UncheckedHandsCount = count
        });
    }
  }
}
