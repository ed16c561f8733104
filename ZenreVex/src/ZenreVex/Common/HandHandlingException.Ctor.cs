/*
 * Builds the exception from its message and inner cause, and keeps the hand being handled.
 */
using System;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Common
{
    public partial class HandHandlingException
    {
        public HandHandlingException(string message, Hand hand, Exception inner) : base(message, inner)
        {
            Hand = hand;
        }
    }
}
