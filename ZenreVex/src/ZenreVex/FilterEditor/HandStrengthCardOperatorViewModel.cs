/*
 * Holds the operator chosen for a hand-strength card filter condition: SetModel loads it from a
 * model and GetModel writes it back, while the properties raise change notifications for bound
 * views.
 */
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Common.UndoRedo.Zenmenia;
using Common;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.FilterEditor
{
    public partial class HandStrengthCardOperatorViewModel : ViewModelBase<HandStrengthCardOperator>, ISelectable
    {
        private readonly UndoRedoManager undoRedoManager;
        private HandStrengthOperators selectedOperator;
        private List<HandStrengthOperators> availableOperators;
        private bool isSelected;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(HandStrengthCardOperator model)
        {
            // Going through the property rather than the field raises the notification, so views
            // show the loaded operator.
            SelectedOperator = model.Operator;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HandStrengthCardOperator GetModel(HandStrengthCardOperator model)
        {
            // Only the operator is copied; the given instance is changed in place and returned,
            // keeping its other values.
            model.Operator = SelectedOperator;
            return model;
        }

        public HandStrengthOperators SelectedOperator
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => selectedOperator; [MethodImpl(MethodImplOptions.NoInlining)]
            set { selectedOperator = value; RaisePropertyChanged(nameof(SelectedOperator)); }
        }

        public List<HandStrengthOperators> AvailableOperators
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => availableOperators; [MethodImpl(MethodImplOptions.NoInlining)]
            set { availableOperators = value; RaisePropertyChanged(nameof(AvailableOperators)); }
        }

        public bool IsSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isSelected; [MethodImpl(MethodImplOptions.NoInlining)]
            set { isSelected = value; RaisePropertyChanged(nameof(IsSelected)); }
        }
    }
}
