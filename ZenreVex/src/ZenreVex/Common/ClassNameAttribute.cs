/*
 * Attaches one string to a property or field; Value is assigned only in the constructor and cannot
 * be changed from outside.
 */
using System;
namespace ZenreVex.Common {
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class ClassNameAttribute : Attribute {
		public string Value { get; private set; }
		public ClassNameAttribute(string value) { Value = value; }
	}
}
