/*
 * Declares two Prism events whose payload is a Hand, one for marking and one for unmarking.
 */
using ZenreVex.ParseAndProcess;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.MarkedHands
{
    public class HandMarked : CompositePresentationEvent<Hand>
    {
    }

    public class HandUnmarked : CompositePresentationEvent<Hand>
    {
    }
}
