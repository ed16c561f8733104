using System;
using Common;
using ZenreVex.DataView;
using ProtoBuf;

namespace ZenreVex.DataModel
{
	/// <summary>
	/// Stat for boardGroup
	/// </summary>
	[ProtoContract]
	public partial class BoardGroupStatData : ICloneable<BoardGroupStatData>
	{
		/// <summary>
		/// ProtoMember numbers fix the stored format. Renumbering makes previously saved data
		/// unreadable.
		/// </summary>
		[ProtoMember(1)]
		public ushort BoardGroupId;
		
		/// <summary>
		/// количество кейсов
		/// </summary>
		[ProtoMember(2)]
		public int Cases;
		
		/// <summary>
		/// количество опортунити
		/// </summary>
		[ProtoMember(3)]
		public int Opportunites;

		[ProtoMember(4)]
		public NextHerosActionsStatData NextHerosActionsStatData;
		
		[ProtoMember(5)]
		public double ActionProfit;
		
		/// <summary>
		/// Total profit divided by cases, e.g. 12.5 over 5 cases gives 2.5. This is double
		/// division, so zero cases gives NaN or infinity rather than an exception.
		/// </summary>
		public double ActionProfitAverage => ActionProfit / Cases;
		
		/// <summary>
		/// Не использовать - только для протобуф
		/// </summary>
		public BoardGroupStatData()
		{
		}
		
		/// <summary>
		/// Действия героя на следующей улице (лениво создает и возвращает)
		/// </summary>
		public NextHerosActionsStatData GetNextHerosActionsStatData()
		{
			if (NextHerosActionsStatData == null)
			{
				NextHerosActionsStatData = new NextHerosActionsStatData();
			}

			return this.NextHerosActionsStatData;
		}
		
		public StatValue StatValue => StatValueHelper.GetStatValue(this.Cases, this.Opportunites);
		
		/// <summary>
		/// Добавляет дату к своей дате
		/// </summary>
		/// <param name="data">Добавляемая дата</param>
		/// <returns>Себя</returns>
		public BoardGroupStatData AddData(BoardGroupStatData data)
		{
			this.Cases += data.Cases;
			this.Opportunites += data.Opportunites;
			// Next actions are cloned when this instance has none, so the two never share an
			// instance.
			if (data.NextHerosActionsStatData != null)
			{
				if (this.NextHerosActionsStatData == null)
				{
					this.NextHerosActionsStatData = data.NextHerosActionsStatData.Clone();
				}
				else
				{
					this.NextHerosActionsStatData.AddData(data.NextHerosActionsStatData);
				}
			}

			this.ActionProfit += data.ActionProfit;

			return this;
		}
		
		/// <summary>
		/// Возвращает клон этой даты
		/// </summary>
		/// <returns>Глубокая копия этой даты</returns>
		public BoardGroupStatData Clone()
		{
			// The id is copied first. AddData then deep-copies the counts and next actions into
			// the new instance.
			return new BoardGroupStatData {BoardGroupId = this.BoardGroupId}.AddData(this);
		}
	}
}
