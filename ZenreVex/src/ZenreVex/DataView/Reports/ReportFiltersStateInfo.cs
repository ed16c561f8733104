/*
 * A protobuf snapshot of the filter state that stores paths for the file filters, not their
 * contents.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace ZenreVex.DataView.Reports
{
	[ProtoContract]
	public class ReportFiltersStateInfo
	{
		[ProtoMember(1)]
		public ReportFilter CustomFilter;
		
		[ProtoMember(2)]
		public string ActiveFilterFile;
		
		[ProtoMember(3)]
		public List<string> LastFiltersFiles;
	}
}
