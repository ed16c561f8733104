/*
 * An empty class with no members, state or behavior.
 */
namespace ZenreVex.ParseAndProcess.Builders
{
    public class HandBuilder
    {
    }
}
