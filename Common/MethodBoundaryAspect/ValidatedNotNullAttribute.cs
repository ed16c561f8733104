using System;

namespace Common.MethodBoundaryAspect.Fody.Attributes
{
    /// <summary>The marked parameter is checked for null by the method (for the code analyzers).</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ValidatedNotNullAttribute : Attribute
    {
    }
}
