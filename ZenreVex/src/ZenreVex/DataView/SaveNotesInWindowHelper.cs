/*
 * Attached properties that give a Window a notes-saving helper and the NicknameRoom whose notes it
 * edits. Setting Enabled to true creates the helper and stores it in Instance, so views inside the
 * window can register their note containers with it. OnClosing loads that player's notes and
 * merges in changes from the containers that need saving. It saves only when at least one
 * container needs it.
 */
namespace ZenreVex.DataView
{
    using global::Common;
    using Database;
    using DataModel;
    using Poker;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;

    public partial class SaveNotesInWindowHelper
    {
        /// <summary>
        /// Holds the helper built for a window, so child views can fetch it with GetInstance and
        /// call AddNotesContainer.
        /// </summary>
        public static readonly DependencyProperty InstanceProperty = DependencyProperty.RegisterAttached("Instance", typeof(SaveNotesInWindowHelper), typeof(SaveNotesInWindowHelper), new PropertyMetadata(null));

        /// <summary>
        /// Only a change to true creates a helper; setting false leaves the stored instance alone,
        /// and setting true again replaces it with a new one.
        /// </summary>
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(SaveNotesInWindowHelper), new PropertyMetadata(false, OnEnabledChanged));

        /// <summary>
        /// OnClosing reads this from Wnd to choose whose notes to load and save.
        /// </summary>
        public static readonly DependencyProperty PlayerProperty = DependencyProperty.RegisterAttached("Player", typeof(NicknameRoom), typeof(SaveNotesInWindowHelper), new PropertyMetadata(default(NicknameRoom)));

        private Window wnd;
        private List<NotesContainerManualView> notesContainers;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SaveNotesInWindowHelper GetInstance(DependencyObject obj)
        {
            return (SaveNotesInWindowHelper)obj.GetValue(InstanceProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetInstance(DependencyObject obj, SaveNotesInWindowHelper value)
        {
            obj.SetValue(InstanceProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnabledProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static NicknameRoom GetPlayer(DependencyObject obj)
        {
            return (NicknameRoom)obj.GetValue(PlayerProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetPlayer(DependencyObject obj, NicknameRoom value)
        {
            obj.SetValue(PlayerProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast to Window means Enabled must be attached to a Window; on any other element
            // it throws.
            if ((bool)e.NewValue)
            {
                SetInstance(d, new SaveNotesInWindowHelper((Window)d));
            }
        }

        public Window Wnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return wnd;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                wnd = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnClosing(object sender, CancelEventArgs e)
        {
            PlayerNotes notes = Workflow.Get<PlayerNotesProvider>().GetNotes(GetPlayer(Wnd));
            bool hasAnyNotesToChange = false;

            // Containers whose RequiresSave returns false add nothing.
            foreach (NotesContainerManualView notesContainer in notesContainers.Where(x_ => x_.RequiresSave()))
            {
                hasAnyNotesToChange = true;
                List<Note> notesToSave = notesContainer.GetNotes().ToList();

                foreach (Note noteToSave in notesToSave)
                {
                    // Removing by Id before adding replaces an edited note instead of duplicating
                    // it; a note with a new Id is simply appended.
                    notes.Notes.RemoveFirstIfExistst(x => x.Id == noteToSave.Id);
                    notes.Notes.Add(noteToSave);
                }
                // Drops notes this container started with but no longer returns, leaving notes
                // from other sources untouched. Example: initial Ids {1,2}, current {2,3} leaves 2
                // and 3, without 1.
                notes.Notes.RemoveAll(x => notesContainer.InitialNotes.Any(y => y.Id == x.Id) && !notesToSave.Any(y => y.Id == x.Id));
            }
            if (!hasAnyNotesToChange)
            {
                return;
            }
            Workflow.Get<PlayerNotesProvider>().SaveNotes(notes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddNotesContainer(NotesContainerManualView notesContainerManualView)
        {
            // Registering a container once keeps its notes from being merged twice on close.
            notesContainers.AddIfNotContains(notesContainerManualView);
        }
    }
}
