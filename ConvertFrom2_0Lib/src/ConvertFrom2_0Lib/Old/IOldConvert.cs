namespace ConvertFrom2_0Lib.Old;

/// <summary>
/// A settings object of version 2.0 that gives the object of the current version holding the same settings.
/// </summary>
public interface IOldConvert<out TNew>
{
    /// <summary>
    /// The out modifier lets a converter to a derived type be used where a converter to its base
    /// type is expected.
    /// </summary>
    TNew Convert();
}
