namespace ZenreVex.DataModel
{
    public partial class GetCharStrByName
    {
        /// <summary>
        /// The key is the name of the object's type
        /// </summary>
        public string GetCharString(object obj)
        {
            // A null obj throws. A generic type gives its short name, such as List`1.
            return obj.GetType().Name;
        }
    }
}
