/*
 * Holds, for one filter group, a count of hands and the ids of those hands, serialized with
 * protobuf through the properties below, whose private fields only back them.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace ZenreVex.DataModel
{
	[ProtoContract]
	public class PostflopDiagramCellData
	{
		private int id;
		private int handsCount;
		/// <summary>
		/// Starts as null; PostflopDiagramData.AddHand creates it empty when it adds a new cell.
		/// </summary>
		private List<int> listAvailableHandsId;

		[ProtoMember(1)]
		public int FilterGroupId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
            get { return id; }
			[MethodImpl(MethodImplOptions.NoInlining)]
            set { id = value; }
		}

		[ProtoMember(2)]
		public int HandsCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
            get { return handsCount; }
			[MethodImpl(MethodImplOptions.NoInlining)]
            set { handsCount = value; }
		}

		[ProtoMember(3)]
		public List<int> ListAvailableHandsId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
            get { return listAvailableHandsId; }
			[MethodImpl(MethodImplOptions.NoInlining)]
            set { listAvailableHandsId = value; }
		}
	}
}
