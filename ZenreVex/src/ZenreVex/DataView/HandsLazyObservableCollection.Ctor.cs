namespace ZenreVex.DataView
{
    using System.Collections.Generic;

    public partial class HandsLazyObservableCollection
    {
        /// <summary>The hands of the ids given, each read from the database when it is first loaded.</summary>
        public HandsLazyObservableCollection(List<int> handIds) : base(handIds)
        {
        }
    }
}
