/*
 * Builds a WPF menu of quick notes for a player and hand: a root item, then for each note group a
 * "Custom text..." entry, an empty-note entry, the group's stored quick notes and a settings
 * entry. OnInitialized creates the commands first and then fills the menu from NoteGroups or, if
 * that is null, from the single NoteGroup. Picking a stored or empty note passes the text, player,
 * group and hand to QuickNotesService and may then close the hosting window. The custom entry
 * opens a CustomNoteWindow, and the settings entry opens a QuickNotesSettingsWindow over a
 * QuickNotesSettingsViewModel. Note lists are read from QuickNotesRepository each time the menu is
 * rebuilt.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    public partial class QuickNoteMenu : Menu
    {
        /// <summary>
        /// When non-null this wins over NoteGroup, and each group gets its own submenu under the
        /// root item.
        /// </summary>
        public static readonly DependencyProperty NoteGroupsProperty =
            DependencyProperty.Register("NoteGroups", typeof(IEnumerable<NoteGroup>), typeof(QuickNoteMenu), new PropertyMetadata(null));

        public static readonly DependencyProperty PlayerProperty =
            DependencyProperty.Register("Player", typeof(NicknameRoom), typeof(QuickNoteMenu), new PropertyMetadata(default(NicknameRoom)));

        public static readonly DependencyProperty RootHeaderProperty =
            DependencyProperty.Register("RootHeader", typeof(object), typeof(QuickNoteMenu), new PropertyMetadata(null));

        public static readonly DependencyProperty HandProperty =
            DependencyProperty.Register("Hand", typeof(Hand), typeof(QuickNoteMenu), new PropertyMetadata(null));

        /// <summary>
        /// Read only when NoteGroups is null; its entries go straight under the root item, with no
        /// submenu per group.
        /// </summary>
        public static readonly DependencyProperty NoteGroupProperty =
            DependencyProperty.Register("NoteGroup", typeof(NoteGroup), typeof(QuickNoteMenu), new PropertyMetadata(null));

        /// <summary>
        /// Created once on the first build and then reused; later builds only clear its children.
        /// </summary>
        private MenuItem rootItem;

        private readonly IEnumerable<NoteGroup> _noteGroups;

        public RelayCommand<NoteGroup> AddEmptyNoteCommand;

        public RelayCommand<NoteGroup> AddCustomNoteCommand;

        public RelayCommand<NoteGroup> OpenSettingsDialogCommand;
        /// <summary>
        /// Fetched at the start of every AddNotesToList, so AddNoteGroupMenuItems must not run
        /// before that.
        /// </summary>
        private QuickNotesRepository _quickNotesRepository;

        public IEnumerable<NoteGroup> NoteGroups
        {
            get { return (IEnumerable<NoteGroup>) GetValue(NoteGroupsProperty); }
            set { SetValue(NoteGroupsProperty, value); }
        }

        public NicknameRoom Player
        {
            get { return (NicknameRoom) GetValue(PlayerProperty); }
            set { SetValue(PlayerProperty, value); }
        }

        public object RootHeader
        {
            get { return GetValue(RootHeaderProperty); }
            set { SetValue(RootHeaderProperty, value); }
        }

        public Hand Hand
        {
            get { return (Hand) GetValue(HandProperty); }
            set { SetValue(HandProperty, value); }
        }

        public NoteGroup NoteGroup
        {
            get { return (NoteGroup) GetValue(NoteGroupProperty); }
            set { SetValue(NoteGroupProperty, value); }
        }

        public MenuItem RootItem
        {
            get { return rootItem; }
            set { rootItem = value; }
        }

        public QuickNoteMenu(IEnumerable<NoteGroup> noteGroups, NicknameRoom player, Hand hand):this()
        {
            Player = player;
            Hand = hand;
            NoteGroups = noteGroups;
        }

        /// <summary>
        /// Commands must exist before the menu is built, because each MenuItem copies the command
        /// reference when it is created; building first would leave those items with a null
        /// Command.
        /// </summary>
        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            InitializeCommands();
            AddNotesToList();
        }

        /// <summary>
        /// With neither NoteGroups nor NoteGroup set, this throws InvalidOperationException after
        /// the root item is already added and cleared.
        /// </summary>
        private void AddNotesToList()
        {
            MenuItem item;

            if (RootItem == null)
            {
                RootItem = new MenuItem { Header = RootHeader, Padding = new Thickness(2) };
                Items.Add(RootItem);
            }
            RootItem.Items.Clear();
            _quickNotesRepository = Workflow.Get<QuickNotesRepository>();
            
            if (NoteGroups != null)
            {
                
                foreach (NoteGroup noteGroup in NoteGroups)
                {
                    item = new MenuItem { Header = noteGroup.Title };
                    RootItem.Items.Add(item);
                    AddNoteGroupMenuItems(item, noteGroup);
                }
            }
            else if(NoteGroup != null)
            {
                AddNoteGroupMenuItems(RootItem, NoteGroup);
            }
            else
            {
                throw new System.InvalidOperationException("Both NoteGroups and NoteGroup are null");
            }
        }

        /// <summary>
        /// Gives this order: custom, empty, then, only if the group has notes, a separator and the
        /// notes, then a separator and settings. With 0 notes that is 4 items; with 2 notes it is
        /// 7.
        /// </summary>
        private void AddNoteGroupMenuItems(MenuItem parentMenuItem, NoteGroup noteGroup)
        {
            parentMenuItem.Items.Add(CreateCustomNoteMenutItem(noteGroup));
            var newEmptyNoteMenuItem = new MenuItem { Header = Properties.Common.NoText, Command = AddEmptyNoteCommand, CommandParameter = noteGroup };
            
            CollapseOnDisabled.SetEnable(parentMenuItem, true);
            parentMenuItem.Items.Add(newEmptyNoteMenuItem);

            var groupQuickNotes = _quickNotesRepository.Get(noteGroup.Id);
            // A missing repository entry and an empty list are treated the same, so no extra
            // separator is added.
            if (groupQuickNotes != null && groupQuickNotes.QuickNotes.Count > 0)
            {
                parentMenuItem.Items.Add(new Separator());
                foreach (var quickNote in _quickNotesRepository.Get(noteGroup.Id).QuickNotes)
                {
                    // The lambda captures this iteration's quickNote, so each item adds its own
                    // text and not the last note's.
                    parentMenuItem.Items.Add(new MenuItem { Header = quickNote.Text, Command = new RelayCommand(()=> AddQuickNote(quickNote.Text, noteGroup)), CommandParameter = quickNote });
                }
            }
            parentMenuItem.Items.Add(new Separator());
            parentMenuItem.Items.Add(new MenuItem { Header = Properties.Common.SettingsWraped, Command = OpenSettingsDialogCommand, CommandParameter = noteGroup });
        }

        private void InitializeCommands()
        {
            OpenSettingsDialogCommand = new RelayCommand<NoteGroup>(OpenSettingsDialogCommandHandler);
            AddEmptyNoteCommand = new RelayCommand<NoteGroup>(AddEmptyQuickNoteCommandHandler);

            AddCustomNoteCommand = new RelayCommand<NoteGroup>(AddCustomNoteCommandHandler);
        }

        public MenuItem CreateCustomNoteMenutItem(NoteGroup noteGroup)
        {
            return new MenuItem
            {
                Header = "Custom text...", Command = AddCustomNoteCommand, CommandParameter = noteGroup
            };
        }

        /// <summary>
        /// A null text comes from the empty-note entry, and the service receives it unchanged.
        /// </summary>
        private void AddQuickNote(string quickNoteText, NoteGroup noteGroup)
        {
            Workflow.Get<QuickNotesService>().AddQuickNote(Player, noteGroup, quickNoteText, Hand);

            TryCloseCurrentWindow();
        }

        /// <summary>
        /// If the repository has nothing stored for the group, an empty NoteGroupQuickNotes with
        /// that GroupId is edited instead, so saving creates the entry.
        /// </summary>
        private void OpenSettingsDialogCommandHandler(NoteGroup noteGroup)
        {
            var window = new QuickNotesSettingsWindow();

            var groupQuickNotes = Workflow.Get<QuickNotesRepository>().Get(noteGroup.Id) ?? new NoteGroupQuickNotes() { GroupId = noteGroup.Id };

            window.DataContext = new QuickNotesSettingsViewModel(groupQuickNotes);
            window.Topmost = true;
            window.NoteGroupName = noteGroup.Title;
            window.Show();
        }

        /// <summary>
        /// TryCloseCurrentWindow is passed in as a callback, so the custom window can close this
        /// menu's window just as a quick note does.
        /// </summary>
        private void AddCustomNoteCommandHandler(NoteGroup noteGroup)
        {
            AppWindowsHelper.CloseWindowsOfType<CustomNoteWindow>();
            WindowPositionHelper.SetToOpenNearMouseToFitMonitor(new CustomNoteWindow(Player,noteGroup, Hand, TryCloseCurrentWindow)).Show();
        }

        /// <summary>
        /// The window closes only when its CloseAfterNote attached property is true; if the menu
        /// has no parent window, nothing happens.
        /// </summary>
        private void TryCloseCurrentWindow()
        {
            var window = this.FindParentWindow();
            if (window != null && WindowAttachedProperties.GetCloseAfterNote(window))
            {
                window.Close();
            }
        }

        /// <summary>
        /// Rebuilds the whole menu only when the changed group is the single NoteGroup or one of
        /// NoteGroups; changes to other groups are ignored.
        /// </summary>
        private void OnQuickNotesChanged(NoteGroupQuickNotes groupQuickNotes)
        {
            if ((NoteGroup != null && NoteGroup.Id == groupQuickNotes.GroupId)
                || (NoteGroups != null && NoteGroups.Any(y => y.Id == groupQuickNotes.GroupId)))
            {
                AddNotesToList();
            }
        }

        private void AddEmptyQuickNoteCommandHandler(NoteGroup noteGroup)
        {
            AddQuickNote(null, noteGroup);
        }

    }
}
