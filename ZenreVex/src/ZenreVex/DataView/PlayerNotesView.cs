using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	/// <summary>
	/// The notes of a player in the notes window of his notes icon: one container per note group of the popups
	/// (each group once), with the player's notes of that group as the context shows them. The game type is kept
	/// for the caller; the notes are the player's whatever the game type.
	/// </summary>
	public class PlayerNotesView : StackPanel
	{
		public const double MinContainerWidth = 250;

		public PlayerNotesView(NicknameRoom player, GameTypeOption gameType, IEnumerable<NoteGroup> noteGroups, StatisticsViewContext context)
		{
			Player = player;
			GameType = gameType;

			// With no notes provider or no notes for the player, every group is still shown, with
			// an empty list.
			var notes = Workflow.Get<PlayerNotesProvider>()?.GetNotes(player)?.Notes ?? new List<Note>();
			// Null groups are skipped. Groups sharing an Id appear once, as the first of them.
			foreach (var group in noteGroups.Where(x => x != null).GroupBy(x => x.Id).Select(x => x.First()))
			{
				Children.Add(new NotesContainerManualView(group.Title, group.Id,
					NotesHelper.GetNotesToShow(group.Title, group.Id, notes, context).ToList(),
					player, MinContainerWidth, double.PositiveInfinity));
			}
		}

		public NicknameRoom Player { get; }

		public GameTypeOption GameType { get; }
	}
}
