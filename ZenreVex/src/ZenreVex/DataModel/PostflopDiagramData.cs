/*
 * Sorts hand ids into cells by filter group for a postflop diagram and counts the hands added.
 * AddHand files a hand under each group it hit. GetDataForGroups builds a proxy for a chosen set
 * of groups, counting each hand once. GetGroupId finds the first cell that holds a given hand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace ZenreVex.DataModel
{
	[ProtoContract]
	public class PostflopDiagramData
	{
		#region Fields

		List<PostflopDiagramCellData> listPostflopDiagramCellData;
		private int totalHands;

		#endregion
		
		#region Properties

		[ProtoMember(1)]
		public List<PostflopDiagramCellData> ListPostflopDiagramCellData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
            get { return listPostflopDiagramCellData; }
			[MethodImpl(MethodImplOptions.NoInlining)]
            set { listPostflopDiagramCellData = value; }
		}

		[ProtoMember(2)]
		public int TotalHands
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
            get { return totalHands; }
			[MethodImpl(MethodImplOptions.NoInlining)]
            set { totalHands = value; }
		}

		#endregion

		#region Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsEmpty()
		{
			return TotalHands == 0;
		}

		/// <summary>
		/// ListPostflopDiagramCellData must be set before calling, and SingleOrDefault throws if
		/// two cells share a group id. With insert true the hand goes to the front of each group's
		/// list; with false it goes to the end. If a group already holds the hand, the method
		/// returns at once: later groups are skipped and TotalHands is not raised, though that
		/// group's HandsCount already has been.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddHand(int handId, IEnumerable<int> listHitedGroups, bool insert)
		{
			foreach(int groupId in listHitedGroups)
			{
				PostflopDiagramCellData data = ListPostflopDiagramCellData.SingleOrDefault(d => d.FilterGroupId == groupId);
				if (data == null)
				{
					data = new PostflopDiagramCellData {FilterGroupId = groupId, ListAvailableHandsId = new List<int>()};
					ListPostflopDiagramCellData.Add(data);
				}

				data.HandsCount++;
				if (!data.ListAvailableHandsId.Contains(handId))
				{
					if(insert)
						data.ListAvailableHandsId.Insert(0,handId);
					else
						data.ListAvailableHandsId.Add(handId);
				}
				else
				{
					return;
				}
			}

			TotalHands++;
		}

		/// <summary>
		/// A hand found in several requested groups goes only to the first of them in listGroups
		/// order. Example: groups 1 then 2, holding hands {5,7} and {7,9}, give proxy 1 hands 5 and
		/// 7, proxy 2 hand 9, and a total of 3. Every requested group gets a proxy, even one with
		/// no cell.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PostflopDiagramDataProxy GetDataForGroups(IEnumerable<int> listGroups)
		{
			var listAddedHands = new List<int>();
			var back = new PostflopDiagramDataProxy();
			foreach (var groupId in listGroups)
			{
				var proxy = new PostflopDiagramCellDataProxy(){FilterGroupId = groupId};
				back.ListCellDataProxies.Add(proxy);
				
				var data = ListPostflopDiagramCellData.SingleOrDefault(d => d.FilterGroupId == groupId);
				if (data != null)
				{
					foreach (var id in data.ListAvailableHandsId.Where(id=>!listAddedHands.Contains(id)))
					{
						listAddedHands.Add(id);
						proxy.ListHitedHandsIds.Add(id);
						proxy.HitedHandsCount++;
						back.TotalHands++;
					}
				}
			}

			return back;
		}

		/// <summary>
		/// Returns the group id of the first cell, in list order, that holds the hand, or 0 if none
		/// does.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetGroupId(int handId)
		{
			var cellData =
				ListPostflopDiagramCellData.FirstOrDefault(x => x.ListAvailableHandsId.Contains(handId));
			if (cellData == null)
				return 0;

			return cellData.FilterGroupId;
		}

		#endregion
	}
}
