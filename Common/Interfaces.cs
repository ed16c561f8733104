namespace Common
{
    /// <summary>An object that makes a deep copy of itself.</summary>
    public interface ICloneable<out T>
    {
        T Clone();
    }

    /// <summary>An object that knows its default state: Default() gives a new object in that state.</summary>
    public interface IHasDefault<out T>
    {
        T Default();
    }
}
