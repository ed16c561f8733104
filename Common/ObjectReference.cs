namespace Common
{
    /// <summary>A shared slot for an object that another party sets and reads later (e.g. the running command, to cancel it).</summary>
    public class ObjectReference<T> where T : class
    {
        public T Value;
    }
}
