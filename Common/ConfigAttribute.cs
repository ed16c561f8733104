using System;

namespace Common
{
    /// <summary>Marks a class as one of the program's settings (a SingleFileObject kept in its own file).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigAttribute : Attribute
    {
    }
}
