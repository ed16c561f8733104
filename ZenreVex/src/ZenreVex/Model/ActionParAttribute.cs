/*
 * Attaches a settable description key to a field.
 */
using System;

namespace ZenreVex.Model
{
	[AttributeUsage(AttributeTargets.Field)]
	public class ActionParAttribute : Attribute
	{
		public string DescriptionKey { get; set; }
	}
}
