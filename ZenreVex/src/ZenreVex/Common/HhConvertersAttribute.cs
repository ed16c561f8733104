/*
 * Tags a property or field with a set of HhConverters values. The constructor copies the array it
 * is given into a new list, so later changes to that array do not alter Converters.
 */
using System;
using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.Common {
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class HhConvertersAttribute : Attribute {
		public readonly List<HhConverters> Converters;
		public HhConvertersAttribute(HhConverters[] converters) { Converters = new List<HhConverters>(converters); }
	}
}
