/*
 * Attribute for properties and fields that exposes a string Value with no public setter.
 */
using System;

namespace ZenreVex.Common {
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class HyperlinkAttribute : Attribute {
		public string Value { get; private set; }
	}
}
