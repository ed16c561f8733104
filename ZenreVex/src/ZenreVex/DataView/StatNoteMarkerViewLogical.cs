/*
 * Draws a 5 by 5 marker in the configured stat-note brush that ignores hit testing. It shows the
 * marker only while the player has a note on this stat: each NotesOnStatSaved event for the same
 * FilterId and Player shows or collapses it.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Shapes;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class StatNoteMarkerViewLogical : FrameworkElementLogical
	{
		public int FilterId;

		public NicknameRoom Player { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override FrameworkElement GetRootView()
		{
			Rectangle rect = new Rectangle
			{
				Fill = BrushCache.Default.GetBrush(ConfigNotes.I.StatNoteMarkerBrush),
				Width = 5,
				Height = 5,
				IsHitTestVisible = false
			};
			this.SetProperties(rect);
			// Each call builds a new rectangle and adds another subscription. FilterId and Player
			// are read when an event arrives, not when subscribing.
			Workflow.EventAggregator.GetEvent<NotesOnStatSaved>().Subscribe(x =>
			{
				if (x.FilterId == FilterId && Equals(x.Player, Player))
				{
					// For FilterId 7, notes with filter ids 3 and 7 show the marker, while only 3
					// or an empty list collapses it.
					rect.Visibility = x.PlayerNotes.Notes.Any(NoteHasFilterId) ? Visibility.Visible : Visibility.Collapsed;
				}
			});
			return rect;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool NoteHasFilterId(Note a)
		{
			return a.FilterId == FilterId;
		}
	}
}
