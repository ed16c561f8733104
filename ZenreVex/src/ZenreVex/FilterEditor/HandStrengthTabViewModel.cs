/*
 * Edits the hand strength card of a filter through an expression panel view model that shares this
 * tab's undo/redo manager. Writing back always leaves the filter with a card, and selection is
 * reported to the parent through the Selected event.
 */
using System;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
	public partial class HandStrengthTabViewModel : global::Common.ViewModelBase<Filter>, ISelectable, IUndoRedoScope
	{
		private UndoRedoManager _undoRedoManager;
		public UndoRedoManager UndoRedoManager
		{
			get { return _undoRedoManager; }
			set { _undoRedoManager = value; }
		}

		public event Action<HandStrengthTabViewModel> Selected;

		public override void SetModel(Filter model)
		{
			// A filter without a card gets a fresh empty card, so the panel always has something
			// to edit.
			ExpressionPanelPanel = model.HandStregth.Card != null
				? new HandStrengthExpressionPanelViewModel(model.HandStregth.Card, UndoRedoManager, true, null)
				: new HandStrengthExpressionPanelViewModel(new HandStrengthCard(), UndoRedoManager, true, null);
		}

		public override Filter GetModel(Filter model)
		{
			var findedHandStrengthCard = ExpressionPanelPanel.GetModel();
			// A null or empty result is stored as a new empty card, so the filter never ends up
			// holding null.
			if (findedHandStrengthCard == null || findedHandStrengthCard.IsEmpty)
				model.HandStregth.Card = new HandStrengthCard();
			else
				model.HandStregth.Card = findedHandStrengthCard;
			return model;
		}

		private bool _isSelected;
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				// Selected fires only on a change from false to true; setting true again or
				// deselecting never raises it.
				bool needCall = _isSelected != value;
				_isSelected = value;

				if (needCall && value)
					Selected?.Invoke(this);
				RaisePropertyChanged("IsSelected");
			}
		}
		
		public bool IsDefault => ExpressionPanelPanel.IsDefault;

		private HandStrengthExpressionPanelViewModel _handStrengthCardWithAHigherCardViewModel;
		public HandStrengthExpressionPanelViewModel ExpressionPanelPanel
		{
			get { return _handStrengthCardWithAHigherCardViewModel; }
			set
			{
				_handStrengthCardWithAHigherCardViewModel = value;
				RaisePropertyChanged("ExpressionPanelPanel");
				// IsDefault is derived from the panel, so it must be refreshed whenever the panel
				// is replaced.
				RaisePropertyChanged("IsDefault");
			}
		}
	}
}
