/*
 * Attribute for a property or field that exposes a RoomsPriority Value with no public setter.
 */
using System;
using ZenreVex.Poker;

namespace ZenreVex.Common {
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class RoomsPriorityAttribute : Attribute {
		public RoomsPriority Value { get; private set; }
	}
}
