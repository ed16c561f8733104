/*
 * Declares an empty class that has no members and no behavior.
 */
namespace ZenreVex.Telemetry
{
    public class SessionMetrics
    {
    }
}
