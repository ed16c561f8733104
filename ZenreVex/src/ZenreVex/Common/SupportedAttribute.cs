/*
 * Marker attribute with no data that can be applied to properties and fields.
 */
using System;

namespace ZenreVex.Common {
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class SupportedAttribute : Attribute { }
}
