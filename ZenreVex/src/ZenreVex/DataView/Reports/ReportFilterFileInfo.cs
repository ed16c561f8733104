/*
 * Pairs a report filter with the file path it was read from or saved to, and compares instances by
 * both values.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView.Reports
{
	public class ReportFilterFileInfo : IEquatable<ReportFilterFileInfo>
	{
		public ReportFilter Filter { get; set; }
		public string FileName { get; set; }
		
		public override string ToString() => FileName ?? "no file name";
		
		public bool Equals(ReportFilterFileInfo other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// The filter is compared with object.Equals, so equal paths alone are not enough: the
			// two ReportFilter values must also be equal by their own Equals.
			return object.Equals(Filter, other.Filter)
				&& string.Equals(FileName, other.FileName);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact-type check keeps an instance of a derived type from ever equalling a base
			// instance.
			if (obj.GetType() != GetType()) return false;
			return Equals((ReportFilterFileInfo) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// A null part counts as 0, and the filter hash is multiplied by 397 before the XOR
				// so that the two parts mix.
				return ((Filter != null ? Filter.GetHashCode() : 0) * 397) ^ 
					(FileName != null ? FileName.GetHashCode() : 0);
			}
		}
	}
}
