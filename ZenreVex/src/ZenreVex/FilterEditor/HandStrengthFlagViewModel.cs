/*
 * One selectable flag with its title. A change of IsSelected pushes an undo step, notifies
 * bindings and raises IsSelectedChanged for the owner.
 */
using System;
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.FilterEditor
{
    /// <summary>One hand value or board flag of a hand strength cell; a change of its selection can be undone.</summary>
    public class HandStrengthFlagViewModel : ObservableObject
    {
        private readonly UndoRedoManager undoRedoManager;
        private bool isSelected;

        public HandStrengthFlagViewModel(bool isSelected, string title, UndoRedoManager undoRedoManager)
        {
            this.isSelected = isSelected;
            Title = title;
            this.undoRedoManager = undoRedoManager;
        }

        public event Action<HandStrengthFlagViewModel> IsSelectedChanged;

        public string Title { get; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Setting the same value returns early, so no undo step or event is raised.
                if (isSelected == value)
                    return;

                // The old value is kept in buf before isSelected changes, so the undo step
                // restores it. For example, false to true pushes a step that sets false.
                var buf = isSelected;
                undoRedoManager?.Push(x => x.IsSelected = buf, this, "");
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
                IsSelectedChanged?.Invoke(this);
            }
        }
    }
}
