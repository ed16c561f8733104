/*
 * Keeps an editable cell of hand-strength filter flags, split into hand values for flop, turn and
 * river and board textures for each street, in sync with a HandStrengthCardCell model. SetModel
 * unpacks the model's bit masks into per-key flag view models, and GetModel packs the selected
 * flags back into those masks. Any flag change rebuilds a rich-text Paragraph and its XAML string
 * through UpdateText, and the IsSelected and IsEmpty changes are also published through the
 * EventAggregator. Scope counts and the leading-not state change through setters that first push
 * their old value onto the shared undo/redo manager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using Common;
using static Common.Workflow;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthCardCellViewModel : ViewModelBase<HandStrengthCardCell>, ISelectable
    {
        /// <summary>
        /// A hex colour string held as a mutable static, so any code may replace it for every cell.
        /// </summary>
        public static string ScopesForegroundBrush = "#1AA3C3";

        private HandStrengthCardViewModel parentCard;

        public HandStrengthCardViewModel ParentCard
        {
            get => parentCard;
            set => parentCard = value;
        }

        /// <summary>
        /// Fills the six flag dictionaries by testing each enum key against the matching mask, so
        /// the keys must not already be present, because Dictionary.Add throws on a duplicate. A
        /// null model leaves every flag unselected. For example, a key of 4 against a mask of 6
        /// gives 6 &amp; 4 = 4, which is non-zero, so that flag starts selected.
        /// </summary>
        public override void SetModel(HandStrengthCardCell model)
        {
            string title;

            // Keeps UpdateText from rebuilding the text for each flag as it is created; the single
            // UpdateText call after the loops builds it once from the complete set.
            isInitializing = true;
            foreach (var key in EnumHelper.GetValues<HandValues>())
            {
                title = GetTitle(key);

                FlopHandValues.Add(key, CreateFlag(model != null && (model.FlopHandValueMask & key) != 0, title));
                TurnHandValues.Add(key, CreateFlag(model != null && (model.TurnHandValueMask & key) != 0, title));
                RiverHandValues.Add(key, CreateFlag(model != null && (model.RiverHandValueMask & key) != 0, title));
            }
            foreach (var key in EnumHelper.GetValues<FlopBoard>())
            {
                FlopBoardFlags.Add(key, CreateFlag(model != null && (model.FlopBoardMask & key) != 0, GetTitle(key)));
            }
            foreach (var key in EnumHelper.GetValues<TurnBoard>())
            {
                TurnBoardFlags.Add(key, CreateFlag(model != null && (model.TurnBoardMask & key) != 0, GetTitle(key)));
            }
            foreach (var key in EnumHelper.GetValues<RiverBoard>())
            {
                RiverBoardFlags.Add(key, CreateFlag(model != null && (model.RiverBoardMask & key) != 0, GetTitle(key)));
            }
            isInitializing = false;
            UpdateText();
        }

        /// <summary>
        /// Looks up the display title in the HandStrengths resources by the key's enum name.
        /// </summary>
        private string GetTitle(object key)
        {
            return HandStrengths.ResourceManager.GetString(key.ToString());
        }

        /// <summary>
        /// Rebuilds every mask from scratch by clearing it and OR-ing in the key of each selected
        /// flag, so a selection of keys 1 and 4 yields a mask of 5. It writes into the model passed
        /// in and returns that same instance, so the model must not be null.
        /// </summary>
        public override HandStrengthCardCell GetModel(HandStrengthCardCell model)
        {
            model.FlopHandValueMask = 0;
            FlopHandValues.Where(x => x.Value.IsSelected).ForEach(x => model.FlopHandValueMask |= x.Key);
            model.TurnHandValueMask = 0;
            TurnHandValues.Where(x => x.Value.IsSelected).ForEach(x => model.TurnHandValueMask |= x.Key);
            model.RiverHandValueMask = 0;
            RiverHandValues.Where(x => x.Value.IsSelected).ForEach(x => model.RiverHandValueMask |= x.Key);

            model.FlopBoardMask = 0;
            FlopBoardFlags.Where(x => x.Value.IsSelected).ForEach(x => model.FlopBoardMask |= x.Key);
            model.TurnBoardMask = 0;
            TurnBoardFlags.Where(x => x.Value.IsSelected).ForEach(x => model.TurnBoardMask |= x.Key);
            model.RiverBoardMask = 0;
            RiverBoardFlags.Where(x => x.Value.IsSelected).ForEach(x => model.RiverBoardMask |= x.Key);

            return model;
        }

        public Paragraph Paragraph
        {
            get => paragraph;
            set
            {
                paragraph = value;
                RaisePropertyChanged(nameof(Paragraph));
            }
        }

        public string FormattedText
        {
            get => formattedText;
            set
            {
                formattedText = value;
                RaisePropertyChanged(nameof(FormattedText));
            }
        }

        /// <summary>
        /// The change event is published only when the value actually differs, while
        /// PropertyChanged is raised on every assignment.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                var changed = isSelected != value;

                isSelected = value;

                if (changed) EventAggregator.GetEvent<HandStrengthCellIsSelectedChanged>().Publish(this);

                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Written by UpdateText; subscribers to the published event are told only when the cell
        /// switches between empty and non-empty.
        /// </summary>
        public bool IsEmpty
        {
            get => isEmpty;
            set
            {
                var changed = isEmpty != value;

                isEmpty = value;

                if (changed) EventAggregator.GetEvent<HandStrengthCellIsEmptyChanged>().Publish(this);

                RaisePropertyChanged(nameof(IsEmpty));
            }
        }

        /// <summary>
        /// Setting the count also rebuilds the paragraph and FormattedText before PropertyChanged
        /// is raised.
        /// </summary>
        public int LeftScopesCount
        {
            get => leftScopesCount;
            set
            {
                leftScopesCount = value;
                UpdateText();

                RaisePropertyChanged(nameof(LeftScopesCount));
            }
        }

        public int RightScopesCount
        {
            get => rightScopesCount;
            set
            {
                rightScopesCount = value;
                UpdateText();

                RaisePropertyChanged(nameof(RightScopesCount));
            }
        }

        public bool StartsWithNot
        {
            get => startsWithNot;
            set
            {
                startsWithNot = value;
                RaisePropertyChanged(nameof(StartsWithNot));
            }
        }

        public Dictionary<HandValues, HandStrengthFlagViewModel> FlopHandValues
        {
            get => flopHandValues;
            set => flopHandValues = value;
        }

        public Dictionary<HandValues, HandStrengthFlagViewModel> TurnHandValues
        {
            get => turnHandValues;
            set => turnHandValues = value;
        }

        public Dictionary<HandValues, HandStrengthFlagViewModel> RiverHandValues
        {
            get => riverHandValues;
            set => riverHandValues = value;
        }

        public Dictionary<FlopBoard, HandStrengthFlagViewModel> FlopBoardFlags
        {
            get => flopBoardFlags;
            set => flopBoardFlags = value;
        }

        public Dictionary<TurnBoard, HandStrengthFlagViewModel> TurnBoardFlags
        {
            get => turnBoardFlags;
            set => turnBoardFlags = value;
        }

        public Dictionary<RiverBoard, HandStrengthFlagViewModel> RiverBoardFlags
        {
            get => riverBoardFlags;
            set => riverBoardFlags = value;
        }

        private void InitializeCommands()
        {
            RemoveNotCommand = new RelayCommand(RemoveNot, CanRemoveNot);
        }

        public ICommand RemoveNotCommand
        {
            get => removeNotCommand;
            set => removeNotCommand = value;
        }

        /// <summary>
        /// Every flag shares this cell's undo/redo manager and reports its selection changes back
        /// here, which keeps the text current.
        /// </summary>
        private HandStrengthFlagViewModel CreateFlag(bool isSelected, string title)
        {
            var flag = new HandStrengthFlagViewModel(isSelected, title, undoRedoManager);
            flag.IsSelectedChanged += OnFlagIsSelectedChanged;
            return flag;
        }

        /// <summary>
        /// Rebuilds the paragraph section by section in a fixed order: flop, turn and river hand
        /// values, then the three board sections. The flag accumulated so far is passed as
        /// isNewLine, so a line break goes only before a section that follows one already written.
        /// The Paragraph setter raises its notification before any inlines are added.
        /// </summary>
        private void UpdateText()
        {
            bool isNotEmpty;

            if (!isInitializing)
            {
                Paragraph = new Paragraph();

                isNotEmpty = false;
                isNotEmpty |= AppendFlags(FlopHandValues, HandStrengths.Flop, false);
                isNotEmpty |= AppendFlags(TurnHandValues, HandStrengths.Turn, isNotEmpty);
                isNotEmpty |= AppendFlags(RiverHandValues, HandStrengths.River, isNotEmpty);
                isNotEmpty |= AppendFlags(FlopBoardFlags, HandStrengths.FlopBoard, isNotEmpty);
                isNotEmpty |= AppendFlags(TurnBoardFlags, HandStrengths.TurnBoard, isNotEmpty);

                isNotEmpty |= AppendFlags(RiverBoardFlags, HandStrengths.RiverBoard, isNotEmpty);

                // FormattedText starts from null and gains the XAML of each inline in turn; a cell
                // with nothing selected ends with FormattedText still null.
                FormattedText = null;
                foreach (var line in Paragraph.Inlines)
                {
                    FormattedText += XamlWriter.Save(line);
                }
                IsEmpty                       = !isNotEmpty;
            }
        }

        /// <summary>
        /// Walks the keys in the order EnumHelper.GetValues returns, not dictionary order, and
        /// writes only the selected ones. isFirst becomes true once the bold section title has been
        /// written, and it is also the return value telling the caller whether this section
        /// produced anything. For selected titles A and B with isNewLine false, the result is a
        /// bold "Flop: ", then A, the OrCaps separator with spaces on both sides, then B.
        /// </summary>
        private bool AppendFlags<T>(Dictionary<T, HandStrengthFlagViewModel> flags, string title, bool isNewLine = true)
        {
            bool isFirst = false;

            foreach (T key in EnumHelper.GetValues<T>())
            {
                HandStrengthFlagViewModel flagViewModel;
                if (flags.TryGetValue(key, out flagViewModel) && flagViewModel.IsSelected)
                {
                    if (isFirst) Paragraph.Inlines.Add(" " + HandStrengths.OrCaps + " ");

                    if (!isFirst)
                    {
                        if (isNewLine) Paragraph.Inlines.Add(new LineBreak());

                        Paragraph.Inlines.Add(new Run(title + ": ") {FontWeight = FontWeights.Bold});
                        isFirst = true;
                    }

                    Paragraph.Inlines.Add(flagViewModel.Title);
                }
            }

            return isFirst;
        }

        /// <summary>
        /// Concatenates the brush string length times; a length of zero or less returns null rather
        /// than an empty string.
        /// </summary>
        private string Repeat(int length, string brush)
        {
            string xaml = null;
            for (var i = 0; i < length; i++)
            {
                xaml += brush;
            }
            return xaml;
        }

        /// <summary>
        /// Captures the current count before changing it and pushes an undo action that restores it
        /// through this same method, then applies the new value.
        /// </summary>
        public void SetLeftScopesCount(int count)
        {
            var countBuf = LeftScopesCount;
            undoRedoManager.Push(x => SetLeftScopesCount(countBuf), this, "");
            LeftScopesCount = count;
        }

        public void SetRightScopesCount(int count)
        {
            var countBuf = RightScopesCount;
            undoRedoManager.Push(x => SetRightScopesCount(countBuf), this, "");
            RightScopesCount = count;
        }

        /// <summary>
        /// Unlike the scope setters, the undo action calls SetStartsWithNot on the lambda's own
        /// argument rather than on this instance.
        /// </summary>
        public void SetStartsWithNot(bool value)
        {
            var buf = StartsWithNot;
            undoRedoManager.Push(x => x.SetStartsWithNot(buf), this, "");
            StartsWithNot = value;
        }

        /// <summary>
        /// Shared with every flag created by CreateFlag, so flag toggles and cell-level changes all
        /// go through the same undo/redo manager.
        /// </summary>
        private readonly UndoRedoManager undoRedoManager;

        private         bool                                 isInitializing;
        private         Paragraph                            paragraph;
        private         string                               formattedText;
        private         bool                                 isSelected;
        private         bool                                 isEmpty;
        private         int                                  leftScopesCount;
        private         int                                  rightScopesCount;
        private         bool                                 startsWithNot;
        private         Dictionary<HandValues, HandStrengthFlagViewModel> flopHandValues;
        private         Dictionary<HandValues, HandStrengthFlagViewModel> turnHandValues;
        private         Dictionary<HandValues, HandStrengthFlagViewModel> riverHandValues;
        private         Dictionary<FlopBoard, HandStrengthFlagViewModel>  flopBoardFlags;
        private         Dictionary<TurnBoard, HandStrengthFlagViewModel>  turnBoardFlags;
        private         Dictionary<RiverBoard, HandStrengthFlagViewModel> riverBoardFlags;
        private         ICommand                                          removeNotCommand;

        private void RemoveNot()
        {
            SetStartsWithNot(false);
        }

        /// <summary>
        /// The RemoveNot command is enabled only while the cell starts with a not.
        /// </summary>
        private bool CanRemoveNot()
        {
            return StartsWithNot;
        }

        /// <summary>
        /// Any flag toggle, including one replayed through undo, rebuilds the paragraph and updates
        /// IsEmpty.
        /// </summary>
        private void OnFlagIsSelectedChanged(HandStrengthFlagViewModel flag)
        {
            UpdateText();
        }
    }
}
