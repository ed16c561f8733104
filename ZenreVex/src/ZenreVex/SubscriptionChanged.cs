/*
 * A Prism composite event with an object payload; it declares no members.
 */
using Microsoft.Practices.Prism.Events;
using System.Diagnostics.CodeAnalysis;

namespace ZenreVex
{
    public class SubscriptionChanged : CompositePresentationEvent<object>
    {

	}
}
