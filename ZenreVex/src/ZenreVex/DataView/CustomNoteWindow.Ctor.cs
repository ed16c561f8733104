using System;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class CustomNoteWindow
	{
		/// <summary>
		/// A note of the user's own text for the player in the note group (about the hand, when one is given): Enter
		/// or Save keeps it, Escape closes without it; after Save the caller is told.
		/// </summary>
		public CustomNoteWindow(NicknameRoom contextNickname, NoteGroup noteGroup, Hand hand, Action onSaved)
		{
			InitializeComponent();
			_contextNickname = contextNickname;
			_noteGroup = noteGroup;
			_hand = hand;
			_onSaved = onSaved;
			// A null group leaves the title null; the group is still passed to the note service as
			// given.
			Title = noteGroup?.Title;
			tbNote.KeyDown += TbNote_OnKeyDown;
			// Focus is set on Loaded, since the text box cannot take keyboard focus before the
			// window is shown.
			Loaded += CustomNoteWindow_OnLoaded;
		}
	}
}
