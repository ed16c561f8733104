/*
 * Exposes one parameterless boolean Check used as a parse trigger.
 */
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public interface IParseTrigger
    {
        bool Check();
    }
}
