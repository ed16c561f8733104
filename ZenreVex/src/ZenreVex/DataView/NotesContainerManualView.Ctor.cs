using System;
using System.Collections.Generic;
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class NotesContainerManualView
    {
        /// <summary>
        /// The player's notes of a note group under its title: the notes given are put in once it is loaded, with an
        /// empty note on top to write in; quick notes added to the group for the player (its quick notes menu) come in too.
        /// </summary>
        public NotesContainerManualView(string noteGroupTitle, Guid noteGroupId, List<Note> notes, NicknameRoom player, double minWidth, double maxWidth)
        {
            InitializeComponent();
            NoteGroupTitle = noteGroupTitle;
            NoteGroupId = noteGroupId;
            // A null list becomes empty, so GetNotes and RequiresSave can count it.
            InitialNotes = notes ?? new List<Note>();
            Player = player;
            this.minWidth = minWidth;
            this.maxWidth = maxWidth;
            tbNoteGroup.Text = noteGroupTitle;
            QuickNotesContentControl.Content = new QuickNoteMenu
            {
                RootHeader = "Quick notes",
                Player = player,
                NoteGroup = new NoteGroup { Title = noteGroupTitle, Id = noteGroupId }
            };
            // The given notes are added only once the view is loaded.
            Loaded += OnLoaded;
            // Events come in for every group and player; OnQuickNoteAdded keeps only this group's
            // notes for this player.
            Workflow.EventAggregator.GetEvent<QuickNoteAdded>().Subscribe(OnQuickNoteAdded);
        }
    }
}
