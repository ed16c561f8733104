/*
 * Note-entry window: the text typed in tbNote is stored as a quick note through QuickNotesService
 * for the captured nickname, note group and hand. Return or the save button saves, closes and then
 * runs the optional callback. Escape closes without saving.
 */
using System;
using ZenreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using Brushes = System.Windows.Media.Brushes;

namespace ZenreVex.DataView
{
	public partial class CustomNoteWindow : ObteTia.MaterialWindow
	{
		private readonly NicknameRoom _contextNickname;
		private readonly NoteGroup _noteGroup;
		private readonly Hand _hand;
		private readonly Action _onSaved;

		private void TbNote_OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				Close();
				return;
			}

			if (e.Key == Key.Return)
			{
				// Saving comes before Close, and the callback runs only after both, so a caller
				// never sees the callback for an unsaved note.
				SaveNote();
				Close();

				_onSaved?.Invoke();
			}
		}

		private void BtnSavePublic_OnClick(object sender, RoutedEventArgs e)
		{
			SaveNote();
			Close();

			_onSaved?.Invoke();
		}

		public void SaveNote() =>
			Workflow.Get<QuickNotesService>().AddQuickNote(_contextNickname, _noteGroup, tbNote.Text, _hand);

		private void CustomNoteWindow_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Focus goes to the text box on load, so typing works at once.
			tbNote.Focus();
		}
	}
}
