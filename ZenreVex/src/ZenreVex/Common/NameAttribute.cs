/*
 * Attribute for a property or field that holds one string, given to the constructor and read
 * through Value.
 */
using System;

namespace ZenreVex.Common {
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class NameAttribute : Attribute {
		public string Value { get; private set; }
		public NameAttribute(string value) { Value = value; }
	}
}
