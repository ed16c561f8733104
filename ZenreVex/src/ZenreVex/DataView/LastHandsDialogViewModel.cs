/*
 * Tracks the showdown-only toggle and the hand list view for the last-hands dialog, and saves the
 * toggle to ConfigNotesIcon when its change notification reaches _dataChanged.
 */
using System.ComponentModel;
using Common;
using ZenreVex.Config;
using ZenreVex.DataView.HandList;

namespace ZenreVex.DataView
{
	public class LastHandsDialogViewModel : ObservableObject
	{
		private bool _showdownsOnly;
		private HandListView _handListView;

		public bool ShowdownsOnly
		{
			get => _showdownsOnly;
			set
			{
				// Notifies only on a real change, so assigning the same value again does not cause
				// a config save.
				bool valueChanged = value != _showdownsOnly;
				_showdownsOnly = value;
				if (valueChanged)
					RaisePropertyChanged(nameof(ShowdownsOnly));
			}
		}

		public HandListView HandListView
		{
			get => _handListView;
			set
			{
				_handListView = value;
				RaisePropertyChanged(nameof(HandListView));
			}
		}

		private void _dataChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ShowdownsOnly))
			{
				ConfigNotesIcon.I.ToShowOnlyWithShowdown = ShowdownsOnly;
				ConfigNotesIcon.I.Save();
			}
		}
	}
}
