using System.Collections.Generic;
using Common;

namespace ZenreVex.DataView
{
  public partial class PlayerDataEventAggregator
  {
    /// <summary>An aggregator with no subscribers yet.</summary>
    public PlayerDataEventAggregator()
    {
      // Keys match on channel, player and game type together. Each key keeps its subscribers in
      // subscription order.
      this.Subscribers = new Dictionary<DataKey, List<SubjectAction>>();
      // Subscribe and OnDataChanged lock on this object.
      this.syncObject = new object();
    }
  }

  public partial class PlayerDataEventAggregator<T>
  {
    /// <summary>An aggregator with no subscribers yet.</summary>
    public PlayerDataEventAggregator()
    {
      this.Subscribers = new Dictionary<DataKey, List<WeakDelegate>>();
    }
  }
}
