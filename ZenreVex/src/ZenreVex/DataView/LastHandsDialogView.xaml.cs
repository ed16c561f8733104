/*
 * Shows a player's most recent hands, up to MaxHandsCount, as a hand list that can be limited to
 * hands with known cards. The showdown-only choice lives in ConfigNotesIcon: the constructor reads
 * it, and the checkbox handlers save it and rebuild the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Config;
using ZenreVex.DataView.HandList;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class LastHandsDialogView : UserControl
	{
		private NicknameRoom _player;
		private int _maxHandsCount;
		private List<NoteGroup> _noteGroups;

		public NicknameRoom Player
		{
			get => _player;
			set => _player = value;
		}

		public int MaxHandsCount
		{
			get => _maxHandsCount;
			set => _maxHandsCount = value;
		}

		public List<NoteGroup> NoteGroups
		{
			get => _noteGroups;
			set => _noteGroups = value;
		}
		
		public LastHandsDialogView(NicknameRoom player, int maxHandsCount, List<NoteGroup> noteGroups)
		{
			Player = player;
			MaxHandsCount = maxHandsCount;
			NoteGroups = noteGroups;
			// This must run before CheckBoxShowdownsOnly is used, because that control exists only
			// once the markup is loaded.
			InitializeComponent();
			CheckBoxShowdownsOnly.IsChecked = ConfigNotesIcon.I.ToShowOnlyWithShowdown;
			_updateHandList(ConfigNotesIcon.I.ToShowOnlyWithShowdown);
		}

		private void _checkBoxShowdownsOnly_OnChecked(object sender, RoutedEventArgs e)
		{
			ConfigNotesIcon.I.ToShowOnlyWithShowdown = true;
			ConfigNotesIcon.I.Save();

			_updateHandList(true);
		}
		
		private void _checkBoxShowdownsOnly_OnUnchecked(object sender, RoutedEventArgs e)
		{
			ConfigNotesIcon.I.ToShowOnlyWithShowdown = false;
			ConfigNotesIcon.I.Save();

			_updateHandList(false);
		}

		private void _updateHandList(bool showdownsOnly)
		{
			var lastHandsProvider = Workflow.Get<ILastHandsProvider>();
			// Both branches drop hands whose final pot is below MinPotSizeToShowInBB. With a
			// minimum of 10, a 12 BB pot stays and a 9.5 BB pot is dropped. Each kept hand becomes
			// view props, and the finished list view is height-restricted.
			ContentControlHandList.Content = HandListView.Create((showdownsOnly ? lastHandsProvider.GetLastHandsKnownCards(Player, MaxHandsCount).Where(x => x.FinalPotSizeInBB >= ConfigNotesIcon.I.MinPotSizeToShowInBB) : lastHandsProvider.GetLastHands(Player, MaxHandsCount).Where(x => x.FinalPotSizeInBB >= ConfigNotesIcon.I.MinPotSizeToShowInBB)).Select(_handToHandViewProps).ToList()).RestrictHeight();
		}

		private HandViewProps _handToHandViewProps(Hand hand)
		{
			return HandViewProps.Create(hand)
				.Player(Player.Nickname)
				.NoteGroups(NoteGroups)
				.Build();
		}
	}
}
