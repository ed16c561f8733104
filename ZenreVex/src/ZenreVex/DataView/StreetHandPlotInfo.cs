/*
 * Builds a protobuf-serializable summary of one street from StreetData: pot, pot in big blinds,
 * board text, player count and a compacted action list.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public partial class StreetHandPlotInfo
	{
		/// <summary>
		/// These ProtoMember numbers form the serialized layout; renumbering breaks reading of data
		/// written earlier.
		/// </summary>
		[ProtoMember(1)]
		public Streets Street;
		[ProtoMember(2)]
		public double Pot;
		[ProtoMember(3)]
		public double PotInBb;
		[ProtoMember(4)]
		public string Board;
		/// <summary>
		/// ParticipantsInHand
		/// </summary>
		[ProtoMember(5)]
		public int PlayersCount;

		[ProtoMember(6)]
		public List<IActionHandPlotInfo> Actions;

		public static StreetHandPlotInfo FromStreetData(StreetData streetData)
		{
			var result = new StreetHandPlotInfo();
			int currentFoldsCount = 0;
			// Runs of consecutive folds are merged into one MultipleFoldsActionHandPlotInfo; Fold,
			// Fold, Call, Fold becomes folds(2), Call, folds(1).
			foreach (var action in streetData.Actions)
			{
				if (action.Type == ActionTypes.Fold)
				{
					currentFoldsCount++;
					continue;
				}
				if (currentFoldsCount > 0)
					result.Actions.Add(new MultipleFoldsActionHandPlotInfo
					{
						FoldsCount = currentFoldsCount,
					});
				result.Actions.Add(SingleActionHandPlotInfo.FromActionInHand(action));
				currentFoldsCount = 0;
			}
			// Flushes folds that end the street, since no later action triggers the flush in the
			// loop.
			if (currentFoldsCount > 0)
				result.Actions.Add(new MultipleFoldsActionHandPlotInfo
				{
					FoldsCount = currentFoldsCount,
				});

			result.Street = streetData.Street;
			result.Pot = streetData.InitialPot;
			result.PotInBb = streetData.InitialPotInBB;
			// Counts players still active plus those all-in.
			result.PlayersCount = streetData.ActivePlayersCount + streetData.PlayersInAllinCount;
			// Board stays null when StreetBoardCards is null.
			result.Board = streetData.StreetBoardCards?.AggregateToStr(x => x.Abbreviation);
			return result;
		}
	}
}
