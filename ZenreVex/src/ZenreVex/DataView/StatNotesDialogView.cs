/*
 * A templated control for adding notes to a stat. OnApplyTemplate wires up the template parts
 * PART_AddNoteButton and PART_HandsMenu. Clicking the add button hides the button, shows
 * StatNotesList, inserts an empty note at the top and pins the parent window. The hands menu
 * offers up to 50 of the player's last hands. Clicking a hand inserts it into a note, flags the
 * list for saving and closes the menu. StatNotesList must be set before either handler runs.
 */
using Common;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public class StatNotesDialogView : Control
	{
		private readonly StatisticsViewData statisticsViewData;
		private readonly StatisticsViewContext context;
		
		public int FilterId { get; set;	}

		/// <summary>
		/// GetTemplateChild returns null when the template lacks this part, and wiring the null
		/// value in OnApplyTemplate then throws.
		/// </summary>
		private Button AddNoteButton => (Button) GetTemplateChild("PART_AddNoteButton");

		private DataView.HandList.HandsMenu HandsMenu => (ZenreVex.DataView.HandList.HandsMenu) GetTemplateChild("PART_HandsMenu");

		private const int HandsCount = 50;

		#region Dependency Properties

		public static readonly DependencyProperty StatNotesListProperty =
            DependencyProperty.Register("StatNotesList", typeof(StatNotesListView), typeof(StatNotesDialogView), new PropertyMetadata(null));

		public StatNotesListView StatNotesList
		{
			get => (StatNotesListView)GetValue(StatNotesListProperty);
			set => SetValue(StatNotesListProperty, value);
		}

        #endregion

        #region Life Cycle

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            HandsMenu.HandViewAdded += CloseByHandAdding;
            AddNoteButton.Click += AddNoteButtonOnClick;

            // The statisticsViewData passed to the constructor must not be null by the time the
            // template is applied.
            HandsMenu.Heroname = statisticsViewData.Player.Nickname;
            HandsMenu.GetSourceHands = GetSourceHands;
			// The delegate is called once here; if the player has no recent hands, the menu is
			// collapsed and never shown.
			if (!HandsMenu.GetSourceHands().Any())
				HandsMenu.Visibility = Visibility.Collapsed;
        }
		
        #endregion

		private void AddNoteButtonOnClick(object sender, RoutedEventArgs e)
		{
            AddNoteButton.Visibility = Visibility.Collapsed;
            StatNotesList.Visibility = Visibility.Visible;

            // Index 0 puts the new note at the top of the list, and the caret is placed before its
            // first block so typing starts there.
            StatNotesList.InsertNote(StatNotesList.CreateEmptyNote(), 0).NoteBox.SetCaretBeforeFirstBlock();

            this.FindParentWindow().PinIfPinable();
		}

        private void NoteBoxOnOnClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            StatNotesList.FindParentWindow().PinIfPinable();
        }

        /// <summary>
        /// Fetches at most HandsCount (50) of the player's most recent hands.
        /// </summary>
        private IEnumerable<Hand> GetSourceHands() => Workflow.Get<ILastHandsProvider>().GetLastHands(statisticsViewData.Player, HandsCount);

        private void CloseByHandAdding(HandView handView)
		{
			// Attached to each hand view the menu adds; the preview event tunnels, so it runs
			// before the hand view's own mouse-up handlers.
			handView.PreviewMouseLeftButtonUp += (s, e) =>
            {
                var noteView = StatNotesList.LastFocusedNoteView;

				// If no note has had focus, a new empty note is created at the top, and the hand
				// goes at that note's caret.
				if (noteView != null)
				{
                    noteView.NoteBox.InsertHand(handView.Hand, noteView.NoteBox.CaretPosition);
				}
				else
				{
                    noteView = StatNotesList.InsertNote(StatNotesList.CreateEmptyNote(), 0);
                    noteView.NoteBox.InsertHand(handView.Hand, noteView.NoteBox.CaretPosition);
                    noteView.NoteBox.SetCaretBeforeFirstBlock();
				}
                // Flags the list so the inserted hand is saved along with the note text.
                StatNotesList.RequiresSave = true;


				HandsMenu.CloseMenu();
                StatNotesList.Visibility = Visibility.Visible;
            };

        }


		#region Convertation To SmartWindow

		/// <inheritdoc />
		/// <summary>
		///     Construct from building parts
		/// </summary>
		/// <param name="psd"></param>
		/// <param name="context"></param>
		public StatNotesDialogView(StatisticsViewData psd, StatisticsViewContext context)
		{
			// Both values are only stored here; they are read later, when the template is applied
			// and hands are fetched.
			this.statisticsViewData = psd;
			this.context = context;
		}

        #endregion
    }
}
