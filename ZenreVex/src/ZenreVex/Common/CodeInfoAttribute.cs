using System;

namespace ZenreVex.Common
{
    /// <summary>Marks a member that holds information about the code rather than the data (kept out of the object
    /// logs that LogExtensions writes).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class CodeInfoAttribute : Attribute
    {
    }
}
