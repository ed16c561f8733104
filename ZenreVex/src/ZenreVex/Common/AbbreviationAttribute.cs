/*
 * Attribute for a property or field that holds one string, set only by its constructor and read
 * through Value.
 */
using System;

namespace ZenreVex.Common {
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class AbbreviationAttribute : Attribute {
		public string Value { get; private set; }
		public AbbreviationAttribute(string value) { Value = value; }
	}
}
