using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
  /// <summary>
  /// Provides a notification sustem about new player data.
  /// </summary>
  public partial class PlayerDataEventAggregator
  {
    /// <summary>
    /// Keeps track of data event subscribers.
    /// </summary>
    protected readonly Dictionary<DataKey, List<SubjectAction>> Subscribers;

    /// <summary>
    /// Every access to Subscribers in this class happens under this lock.
    /// </summary>
    private object syncObject;

    /// <summary>
    /// Subscribe to a specified event type.
    /// </summary>
    /// <typeparam name="T">Data type same as in Publish.</typeparam>
    /// <param name="dataId">Id of the the data channel.</param>
    /// <param name="player">The player to listen for.</param>
    /// <param name="gameType">The stat to listen for.</param>
    /// <param name="subject">The subject listening for new data.</param>
    /// <param name="action">Delegate.</param>
    public void Subscribe<T>(int dataId, NicknameRoom player, GameType gameType, T subject, Action<T> action)
    {
      lock (this.syncObject)
      {
        // The subject is held only weakly, so subscribing does not keep it alive. The action is
        // wrapped to cast the subject back to T. Subscribing twice adds two entries, and both are
        // called.
        this.Subscribers.AddOrAddToList(new DataKey() { Dataid = dataId, Player = player, GameType = gameType }, new SubjectAction(subject, (x) => { action((T)x); }));
      }
    }

    /// <summary>
    /// Publishes the data to all subscribers.
    /// </summary>
    /// <param name="player">The player of the event.</param>
    /// <param name="dataId">Id of the the data channel.</param>
    /// <param name="originGameType">The stat the data acquired.</param>
    protected void OnDataChanged(NicknameRoom player, int dataId, GameType originGameType)
    {
      // Subscribers of the origin game type and of each of its parent game types are notified.
      // Union drops duplicates, so a type listed twice is notified once. For example, origin A
      // with parents B and C notifies keys A, B and C for the same player and channel.
      var dataGameTypes = originGameType.ToIEnumerableWithSingleItem().Union(ZenreVex.Model.ConfigGameTypes.I.GetParentGametypes(originGameType));
      foreach (var dataGameType in dataGameTypes)
      {
        DataKey key = new DataKey() { Player = player, Dataid = dataId, GameType = dataGameType };
        List<SubjectAction> list;
        lock (this.syncObject)
        {
          if (this.Subscribers.TryGetValue(key, out list))
          {
            // A copy is walked so that dead entries can be removed from the list inside the loop.
            foreach (SubjectAction listenerItem in list.ToList())
            {
              // Target is read once, so the subject cannot be collected between the check and the
              // call.
              var subject = listenerItem.SubjectWeakReference.Target;

              if (subject != null)
              {
                // Actions run inside the lock on the publishing thread. A lock is re-entrant, so
                // an action that subscribes on this aggregator does not block.
                listenerItem.Action.Invoke(subject);
              }
              else
              {
                // An entry whose subject was collected is dropped the first time its key is
                // published. A list that becomes empty stays in the dictionary.
                list.Remove(listenerItem);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Listener action item.
    /// </summary>
    protected struct SubjectAction
    {
      /// <summary>
      /// Weak reference to a listening object.
      /// </summary>
      public WeakReference SubjectWeakReference;

      /// <summary>
      /// Listener action.
      /// </summary>
      public Action<object> Action;

      /// <summary>
      /// Initializes a new instance of the <see cref="SubjectAction"/> struct.
      /// </summary>
      /// <param name="subject">Listening object.</param>
      /// <param name="action">Listener action.</param>
      public SubjectAction(object subject, Action<object> action)
      {
        // Only a weak reference is kept, so the subject can be collected while still subscribed.
        this.SubjectWeakReference = new WeakReference(subject);
        this.Action = action;
      }
    }

    /// <summary>
    /// Data key.
    /// </summary>
    protected struct DataKey
    {
      /// <summary>
      /// Identifier of the data.
      /// </summary>
      public int Dataid;

      /// <summary>
      /// Player.
      /// </summary>
      public NicknameRoom Player;

      /// <summary>
      /// Game type the data belongs to.
      /// </summary>
      public GameType GameType;
    }
  }

  /// <summary>
  /// Provides a notification sustem about new player data.
  /// </summary>
  /// <typeparam name="T">Data that is published.</typeparam>
  public partial class PlayerDataEventAggregator<T>
  {
    /// <summary>
    /// Keeps track of data event subscribers.
    /// </summary>
    protected readonly Dictionary<DataKey, List<WeakDelegate>> Subscribers;

    /// <summary>
    /// Subscribe to a specified event type.
    /// </summary>
    /// <param name="dataId">Id of the the data channel.</param>
    /// <param name="player">The player to listen for.</param>
    /// <param name="gameType">The stat to listen for.</param>
    /// <param name="action">Delegate.</param>
    public void Subscribe(int dataId, NicknameRoom player, GameType gameType, Action<T> action)
    {
      // The action is held through a WeakDelegate. Entries under the same key are kept in
      // subscription order.
      this.Subscribers.AddOrAddToList(new DataKey() { Dataid = dataId, Player = player, GameType = gameType }, new WeakDelegate(action));
    }

    /// <summary>
    /// Publishes the data to all subscribers.
    /// </summary>
    /// <param name="player">The player of the event.</param>
    /// <param name="dataId">Id of the the data channel.</param>
    /// <param name="gameType">The stat the data acquired.</param>
    /// <param name="dataObject">Published data.</param>
    protected void OnDataChanged(NicknameRoom player, int dataId, GameType gameType, T dataObject)
    {
      // Only the exact game type is matched. Unlike the non-generic aggregator, parent game types
      // are not notified.
      DataKey key = new DataKey() { Player = player, Dataid = dataId, GameType = gameType };
      List<WeakDelegate> list;
      if (this.Subscribers.TryGetValue(key, out list))
      {
        // Invoke reports through this flag whether it called the delegate. An entry left uncalled
        // is removed.
        bool invoked = false;
        // A copy is walked so that entries can be removed from the list inside the loop.
        foreach (WeakDelegate listenerItem in list.ToList())
        {
          listenerItem.Invoke(ref invoked, new object[] { dataObject });

          if (!invoked)
          {
            list.Remove(listenerItem);
          }
        }
      }
    }

    /// <summary>
    /// Data key.
    /// </summary>
    protected struct DataKey
    {
      /// <summary>
      /// Identifier of the data.
      /// </summary>
      public int Dataid;

      /// <summary>
      /// Player.
      /// </summary>
      public NicknameRoom Player;

      /// <summary>
      /// Game type the data belongs to.
      /// </summary>
      public GameType GameType;
    }
  }
}
